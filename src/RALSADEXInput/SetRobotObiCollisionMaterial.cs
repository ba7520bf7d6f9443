using UnityEngine;
using RALSADEX;
using RALSADEX.Robotics;
using RALSADEX.Obi;

namespace RALSADEXInput
{
    /// <summary>
    /// Set the Obi collision material of the robot's root object.
    /// </summary>
    public class SetRobotObiCollisionMaterial : RobotCommand
    {
        /// <summary>
        /// Friction of the surface, defines how much particles get slowed down when moving over it.
        /// </summary>
        public float dynamic_friction = 0.3f;

        /// <summary>
        /// Friction of the surface when it's at rest.
        /// </summary>
        public float static_friction = 0.3f;

        /// <summary>
        /// How sticky the surface is. Particles falling onto it will venture at most this distance from the point they impacted.
        /// </summary>
        public float stickiness;

        /// <summary>
        /// How far particles can get from the point where they impacted the surface, when bouncing due to stickiness.
        /// </summary>
        public float stick_distance;

        /// <summary>
        /// How two friction coefficients are combined to yield a new coefficient, when particles and this surfaces interact with another material.
        /// </summary>
        public MaterialCombineMode friction_combine;

        /// <summary>
        /// How two stickiness coefficients are combined to yield a new coefficient, when particles and this surfaces interact with another material.
        /// </summary>
        public MaterialCombineMode stickiness_combine;

        protected override void DoRobot(CachedRobot robot)
        {
            // Applies to the robot's root GameObject; the combine modes decide how these values
            // mix with the material of the surface touched.
            Singleton<ObiManager>.Instance.SetCollisionMaterial(robot.go, dynamic_friction, static_friction, stickiness,
                stick_distance, friction_combine, stickiness_combine);

        }
    }
}
