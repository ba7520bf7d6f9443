using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Set an articulation body joint's friction.
    /// </summary>
    public class SetRobotJointFriction : RobotJointCommand
    {
        /// <summary>
        /// The friction.
        /// </summary>
        public float friction = 0.05f;

        /// <summary>
        /// No range check is made; the value goes straight to the articulation body.
        /// </summary>
        protected override void DoArticulationBody(CachedArticulationBody cab)
        {
            cab.articulationBody.jointFriction = friction;
        }
    }
}
