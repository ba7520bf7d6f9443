using UnityEngine;
using RALSADEX.Obi;

namespace RALSADEXInput
{
    /// <summary>
    /// The random velocity of emission applied to each unit of fluid.
    /// </summary>
    public class SetObiFluidRandomVelocity : ObiFluidCommand
    {
        /// <summary>
        /// The random velocity of emission.
        /// </summary>
        public float random_velocity;
        /// <summary>
        /// Write the new value to the object.
        /// </summary>
        protected override void DoType(CachedObiFluid co)
        {
            // Random velocity is set on the actor and applies to particles emitted afterward.
            co.actor.randomVelocity = random_velocity;
        }
    }
}
