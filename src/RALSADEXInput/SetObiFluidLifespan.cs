using UnityEngine;
using RALSADEX.Obi;

namespace RALSADEXInput
{
    /// <summary>
    /// The minimum amount of time an emitted particle must remain in existence after being emitted, in seconds.
    /// </summary>
    public class SetObiFluidLifespan : ObiFluidCommand
    {
        /// <summary>
        /// The lifespan in seconds.
        /// </summary>
        public float lifespan = 4;

        /// <summary>
        /// Write the new value to the object.
        /// </summary>
        protected override void DoType(CachedObiFluid co)
        {
            // Lifespan is set on the actor in seconds. It defaults to 4 when not given.
            co.actor.lifespan = lifespan;
        }
    }
}
