using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Teleport a robot.
    /// </summary>
    public class TeleportRobot : RobotCommand
    {
        /// <summary>
        /// The new position of the robot.
        /// </summary>
        public Vector3 position = Vector3.zero;
        /// <summary>
        /// The new rotation of the robot.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        protected override void DoRobot(CachedRobot robot)
        {
            // Moves the root with TeleportRoot instead of setting the transform, so the
            // articulation hierarchy moves as one.
            robot.root.TeleportRoot(position, rotation);
        }
    }
}
