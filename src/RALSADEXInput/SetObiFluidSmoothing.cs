using UnityEngine;
using RALSADEX.Obi;

namespace RALSADEXInput
{
    /// <summary>
    /// Set the smoothing of an Obi fluid.
    /// </summary>
    public class SetObiFluidSmoothing : ObiFluidFluidCommand
    {
        /// <summary>
        /// The smoothing value is written directly to the emitter blueprint.
        /// </summary>
        public float smoothing;

        /// <summary>
        /// Write the new value to the object.
        /// </summary>
        protected override void DoFluid(Obi.ObiFluidEmitterBlueprint fluid)
        {
            fluid.smoothing = smoothing;
        }
    }
}
