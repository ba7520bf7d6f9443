using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Add torque to a revolute articulation body joint.
    /// </summary>
    public class AddTorqueToRevolute : RobotJointTargetCommand
    {
        /// <summary>
        /// The torque in Nm.
        /// </summary>
        public float torque;

        protected override ArticulationJointType GetJointType()
        {
            return ArticulationJointType.RevoluteJoint;
        }

        /// <summary>
        /// The torque is added to the joint's existing force, so repeated commands accumulate
        /// rather than overwrite.
        /// </summary>
        protected override void DoArticulationBody(CachedArticulationBody cab)
        {
            ArticulationReducedSpace jointForce = cab.articulationBody.jointForce;
            jointForce[0] += torque;
            cab.articulationBody.jointForce = jointForce;
        }
    }
}
