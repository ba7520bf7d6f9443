using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// A robot joint position command.
    /// </summary>
    public abstract class SetRobotJointPositionCommand : RobotJointCommand
    {
        /// <summary>
        /// Get this articulation body joint's type.
        /// </summary>
        protected abstract ArticulationJointType GetJointType();

        /// <summary>
        /// Validate that the joint exists and is the correct type.
        /// </summary>
        /// <param name="robot">The robot.</param>
        /// <returns>True if the joint exists and is the correct type.</returns>
        protected sealed override bool IsValidJoint(CachedRobot robot)
        {
            // Base validation first guarantees the joint key exists before it is read below.
            if (!base.IsValidJoint(robot))
                return false;
            ArticulationJointType jointType = GetJointType();
            if (robot.articulationBodies[joint_id].articulationBody.jointType != jointType)
            {
                SendLogMessages.LogError("Can't set position for joint " + joint_id +
                    " because it isn't a " + jointType, GetType());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Set the position.
        /// </summary>
        /// <param name="cab">The cached articulation body joint.</param>
        /// <param name="position">The position in radians or meters, depending on the joint type.</param>
        protected void SetPosition(CachedArticulationBody cab, float position)
        {
            // The reduced space value is copied, changed and set back; changing only the copy
            // would have no effect.
            ArticulationReducedSpace jointPosition = cab.articulationBody.jointPosition;
            // Only index 0 is written, which covers the one degree of freedom of prismatic and
            // revolute joints.
            jointPosition[0] = position;
            cab.articulationBody.jointPosition = jointPosition;
        }
    }
}
