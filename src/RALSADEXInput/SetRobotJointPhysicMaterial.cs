using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Sets an articulation body's joint's physic material (to adjust friction and bounciness).
    /// </summary>
    public class SetRobotJointPhysicMaterial : RobotJointCommand
    {
        /// <summary>
        /// The dynamic friction.
        /// </summary>
        public float dynamic_friction;
        /// <summary>
        /// The static friction.
        /// </summary>
        public float static_friction;
        /// <summary>
        /// The bounciness.
        /// </summary>
        public float bounciness;

        protected override void DoArticulationBody(CachedArticulationBody cab)
        {
            // The old materials are released first, so repeated calls do not pile up material
            // instances.
            cab.DestroyPhysicMaterials();
            PhysicMaterial pm = new PhysicMaterial();
            pm.dynamicFriction = dynamic_friction;
            pm.staticFriction = static_friction;
            pm.bounciness = bounciness;
            // One shared material instance is given to every collider of the joint.
            foreach (Collider c in cab.colliders)
                c.sharedMaterial = pm;
        }
    }
}
