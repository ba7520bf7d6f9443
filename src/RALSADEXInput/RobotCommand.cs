using UnityEngine;
using RALSADEX;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// A command for a robot.
    /// </summary>
    public abstract class RobotCommand : Command
    {
        /// <summary>
        /// The robot ID.
        /// </summary>
        public int id;
        /// <summary>
        /// Do something with the robot.
        /// </summary>
        /// <param name="robot">The robot. This won't be null.</param>
        protected abstract void DoRobot(CachedRobot robot);

        /// <summary>
        /// Looks for the robot and does something if the robot is found.
        /// </summary>
        public sealed override void Do()
        {
            // A missing robot ID logs an error instead of throwing, so one bad ID never stops
            // later commands in the same batch.
            if (SimulationManager.Instance.sceneRoot.robots.ContainsKey(id))
                DoRobot(SimulationManager.Instance.sceneRoot.robots[id]);
            else
                SendLogMessages.LogError("Robot not found: " + id, this.GetType());
            // The command is marked done whether or not the robot was found, so it is never
            // retried.
            isDone = true;
        }
    }
}
