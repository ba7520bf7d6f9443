using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Set a prismatic articulation body joint target. This requires a drive on the joint.
    /// </summary>
    public class SetPrismaticTarget : RobotJointTargetCommand
    {
        /// <summary>
        /// The target.
        /// </summary>
        public float target;

        protected override ArticulationJointType GetJointType()
        {
            return ArticulationJointType.PrismaticJoint;
        }

        protected override void DoArticulationBody(CachedArticulationBody cab)
        {
            // Uses the cached joint axis; the target is written as given, with no unit conversion.
            SetDriveTarget(cab, target);
        }
    }
}
