using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Set a revolute articulation body joint target. This requires a drive on the joint.
    /// </summary>
    public class SetRevoluteTarget : RobotJointTargetCommand
    {
        /// <summary>
        /// The target.
        /// </summary>
        public float target;

        protected override ArticulationJointType GetJointType()
        {
            return ArticulationJointType.RevoluteJoint;
        }

        protected override void DoArticulationBody(CachedArticulationBody cab)
        {
            // Written without conversion, so the target's units are whatever the drive expects.
            SetDriveTarget(cab, target);
        }
    }
}
