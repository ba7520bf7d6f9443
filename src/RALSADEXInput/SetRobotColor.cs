/*
 * Tints every material on each of the robot's renderers by setting its "_Color" property.
 */
using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Set a robot's color.
    /// </summary>
    public class SetRobotColor : RobotCommand
    {
        public Color color;

        protected override void DoRobot(CachedRobot robot)
        {
            // Renderer.materials yields per-renderer instances, so shared materials elsewhere stay
            // unchanged.
            for (int i = 0; i < robot.renderers.Length; i++)
                for (int j = 0; j < robot.renderers[i].materials.Length; j++)
                    robot.renderers[i].materials[j].SetColor("_Color", color);
        }
    }
}
