using RALSADEX.Obi;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// The particle capacity of the fluid.
    /// </summary>
    public class SetObiFluidCapacity : ObiFluidCommand
    {
        /// <summary>
        /// The particle capacity.
        /// </summary>
        public uint capacity;
        /// <summary>
        /// Write the new value to the object.
        /// </summary>
        protected override void DoType(CachedObiFluid co)
        {
            // Capacity is a uint, so negative counts cannot be sent. It is set on the emitter
            // blueprint, not the actor.
            co.actor.emitterBlueprint.capacity = capacity;
        }
    }
}
