using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Set whether the robot is immovable.
    /// </summary>
    public class SetImmovable : RobotCommand
    {
        /// <summary>
        /// If true, the robot's root will be immovable.
        /// </summary>
        public bool immovable = true;

        protected override void DoRobot(CachedRobot robot)
        {
            // Affects only the root body, not the other joints.
            robot.root.immovable = immovable;
        }
    }
}
