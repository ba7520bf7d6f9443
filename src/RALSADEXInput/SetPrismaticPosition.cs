using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Set an prismatic articulation body joint position.
    /// </summary>
    public class SetPrismaticPosition : SetRobotJointPositionCommand
    {
        /// <summary>
        /// The position.
        /// </summary>
        public float position;

        protected override void DoArticulationBody(CachedArticulationBody cab)
        {
            // Prismatic positions are sent as they are, without a degree to radian conversion.
            SetPosition(cab, position);
        }

        protected override ArticulationJointType GetJointType()
        {
            return ArticulationJointType.PrismaticJoint;
        }
    }
}
