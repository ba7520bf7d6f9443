using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Set an revolute articulation body joint position.
    /// </summary>
    public class SetRevoluteAngle : SetRobotJointPositionCommand
    {
        /// <summary>
        /// The angle in degrees.
        /// </summary>
        public float angle;

        protected override void DoArticulationBody(CachedArticulationBody cab)
        {
            // Converts degrees to radians, because the joint position is in radians; 90 becomes
            // about 1.5708.
            SetPosition(cab, Mathf.Deg2Rad * angle);
        }

        protected override ArticulationJointType GetJointType()
        {
            return ArticulationJointType.RevoluteJoint;
        }
    }
}
