using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Set an articulation body joint's mass.
    /// </summary>
    public class SetRobotJointMass : RobotJointCommand
    {
        /// <summary>
        /// The mass.
        /// </summary>
        public float mass;

        protected override void DoArticulationBody(CachedArticulationBody cab)
        {
            // The value is assigned unchecked, so zero or a negative mass reaches the physics
            // engine as is.
            cab.articulationBody.mass = mass;
        }
    }
}
