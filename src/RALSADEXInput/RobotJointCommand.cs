using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// A command for an articulation body joint in a robot.
    /// </summary>
    public abstract class RobotJointCommand : RobotCommand
    {
        /// <summary>
        /// The robot joint ID.
        /// </summary>
        public int joint_id;
        /// <summary>
        /// Do something with an articulation body.
        /// </summary>
        /// <param name="cab">The articulation body. This is guaranteed to belong to the robot.</param>
        protected abstract void DoArticulationBody(CachedArticulationBody cab);

        /// <summary>
        /// Do something with an articulation body in a robot.
        /// </summary>
        /// <param name="robot">The robot that the articulation body belongs to. This won't be null.</param>
        protected sealed override void DoRobot(CachedRobot robot)
        {
            // DoArticulationBody only runs when the joint exists and passes validation, which
            // subclasses may tighten further.
            if (IsValidJoint(robot))
                DoArticulationBody(robot.articulationBodies[joint_id]);
        }

        /// <summary>
        /// Validate the articulation body joint.
        /// </summary>
        /// <param name="robot">The robot.</param>
        /// <returns>True if the joint is valid.</returns>
        protected virtual bool IsValidJoint(CachedRobot robot)
        {
            // Checked first, because the immovable check below indexes the dictionary and would
            // throw on a missing key.
            if (!robot.articulationBodies.ContainsKey(joint_id))
            {
                SendLogMessages.LogError("Body part not found: " + joint_id, this.GetType());
                return false;
            }
            // Immovable bodies are rejected for every joint command, including mass, friction and
            // material changes, not only motion.
            if (robot.articulationBodies[joint_id].articulationBody.immovable)
            {
                SendLogMessages.LogError("Body part is immovable: " + joint_id, this.GetType());
                return false;
            }
            return true;
        }
    }
}
