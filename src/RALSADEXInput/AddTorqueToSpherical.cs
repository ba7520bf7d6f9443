using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Add torque to a spherical articulation body joint.
    /// </summary>
    public class AddTorqueToSpherical : RobotJointTargetCommand
    {
        /// <summary>
        /// The torque in Nm per axis.
        /// </summary>
        public Vector3 torque;

        protected override ArticulationJointType GetJointType()
        {
            return ArticulationJointType.SphericalJoint;
        }

        /// <summary>
        /// Index 0, 1 and 2 of the reduced space are the x, y and z axes, each added to the force
        /// already there.
        /// </summary>
        protected override void DoArticulationBody(CachedArticulationBody cab)
        {
            ArticulationReducedSpace jointForce = cab.articulationBody.jointForce;
            jointForce[0] += torque.x;
            jointForce[1] += torque.y;
            jointForce[2] += torque.z;
            cab.articulationBody.jointForce = jointForce;
        }
    }
}
