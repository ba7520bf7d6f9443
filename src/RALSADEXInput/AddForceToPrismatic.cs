using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Add force to a prismatic articulation body joint.
    /// </summary>
    public class AddForceToPrismatic : RobotJointTargetCommand
    {
        /// <summary>
        /// The force in Newtons.
        /// </summary>
        public float force;

        protected override ArticulationJointType GetJointType()
        {
            return ArticulationJointType.PrismaticJoint;
        }

        /// <summary>
        /// Adds to the existing joint force instead of replacing it, so two commands in one step
        /// add together.
        /// </summary>
        protected override void DoArticulationBody(CachedArticulationBody cab)
        {
            ArticulationReducedSpace jointForce = cab.articulationBody.jointForce;
            jointForce[0] += force;
            cab.articulationBody.jointForce = jointForce;
        }
    }
}
