using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Apply a brake torque to the wheechair.
    /// This component must be added to children of a WheelchairReplicant object
    /// </summary>
    public class SetWheelchairBrakeTorque : WheelchairReplicantCommand
    {
        /// <summary>
        /// Apply a brake torque to the wheelchair.
        /// </summary>
        public float torque;
        /// <summary>
        /// Immediately applies brake torque to the assigned object.
        /// </summary>
        protected override void DoReplicant()
        {
            // The same brake torque goes to all four wheels. Zero releases the brakes.
            co.wheelchairReplicant.leftFrontWheel.collider.brakeTorque = torque;
            co.wheelchairReplicant.leftRearWheel.collider.brakeTorque = torque;
            co.wheelchairReplicant.rightFrontWheel.collider.brakeTorque = torque;
            co.wheelchairReplicant.rightRearWheel.collider.brakeTorque = torque;
        }
    }
}
