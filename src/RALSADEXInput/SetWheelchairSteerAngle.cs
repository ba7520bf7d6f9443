using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Immediately steers the wheelchair to a specified angle.
    /// </summary>
    public class SetWheelchairSteerAngle : WheelchairReplicantCommand
    {
        /// <summary>
        /// Angle to steer to in degrees.
        /// </summary>
        public float angle;
        /// <summary>
        /// Immediately steer the wheelchair to the agnle.
        /// </summary>
        protected override void DoReplicant()
        {
            // Only the front wheels steer, both to the same angle.
            co.wheelchairReplicant.leftFrontWheel.collider.steerAngle = angle;
            co.wheelchairReplicant.rightFrontWheel.collider.steerAngle = angle;
        }
    }
}
