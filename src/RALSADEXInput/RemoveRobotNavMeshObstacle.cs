using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Remove a NavMesh obstacle from a robot that was created with AddRobotNavMeshObstacle.
    /// </summary>
    public class RemoveRobotNavMeshObstacle : RobotCommand
    {
        /// <summary>
        /// Logs a warning rather than an error when the robot has no NavMeshObstacle, so removing
        /// twice is harmless. Destroy is deferred to the end of the frame.
        /// </summary>
        protected override void DoRobot(CachedRobot robot)
        {
            UnityEngine.AI.NavMeshObstacle obstacle = robot.go.GetComponent<UnityEngine.AI.NavMeshObstacle>();
            if (obstacle == null)
            {
                SendLogMessages.LogWarning("Robot " + robot.id + " isn't a NavMesh obstacle.", this.GetType());
                return;
            }
            UnityEngine.Object.Destroy(obstacle);
        }
    }
}
