using UnityEngine;
using RALSADEX.Obi;

namespace RALSADEXInput
{
    /// <summary>
    /// Size multiplier (meters) of the particle.
    /// </summary>
    public class SetObiFluidResolution : ObiFluidCommand
    {
        /// <summary>
        ///The size of particles, as a diameter in meters.
        /// </summary>
        public float resolution;

        /// <summary>
        /// Write the new value to the object.
        /// </summary>
        protected override void DoType(CachedObiFluid co)
        {
            // Resolution is the particle diameter in meters, set on the emitter blueprint.
            co.actor.emitterBlueprint.resolution = resolution;
        }
    }
}
