using UnityEngine;
using RALSADEX.Obi;

namespace RALSADEXInput
{
    /// <summary>
    /// Confinement of swirling vortices in the Obi fluid.
    /// If high, the fluid can sustain circular vortices and behave less stiffly as it defies volume loss.
    /// If lower, the fluid is dull and sticky.
    /// The fluid "vorticity of a fluid describes the local spinning motion of the fluid near some point as seen by an observer located at that point and traveling along with the flow."
    /// </summary>
    public class SetObiFluidVorticity : ObiFluidFluidCommand
    {
        /// <summary>
        /// The vorticity value is written to the blueprint. Higher values keep swirling motion
        /// going.
        /// </summary>
        public float vorticity;

        /// <summary>
        /// Write the new value to the object.
        /// </summary>
        protected override void DoFluid(Obi.ObiFluidEmitterBlueprint fluid)
        {
            fluid.vorticity = vorticity;
        }
    }
}
