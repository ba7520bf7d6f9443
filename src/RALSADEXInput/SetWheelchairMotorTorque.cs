using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Apply a motor torque to the wheechair.
    /// This component must be added to children of a WheelchairReplicant object
    /// </summary>
    public class SetWheelchairMotorTorque : WheelchairReplicantCommand
    {
        /// <summary>
        /// Torque to apply to left wheels.
        /// </summary>
        public float left;
        /// <summary>
        /// Torque to apply to right wheels.
        /// </summary>
        public float right;
        /// <summary>
        /// Immediately applies motor torque to the assigned object.
        /// The motor torques of the left and right rear wheels are set to left and right.
        /// </summary>
        protected override void DoReplicant()
        {
            // Only the rear wheels are driven. Unequal left and right values turn the chair.
            co.wheelchairReplicant.leftRearWheel.collider.motorTorque = left;
            co.wheelchairReplicant.rightRearWheel.collider.motorTorque = right;
        }
    }
}
