/*
 * Passes a CachedObiFluid command to DoFluid with its fluid blueprint when isFluid is true, and
 * logs an error otherwise.
 */
using RALSADEX.Obi;
using UnityEngine;

namespace RALSADEXInput
{
    public abstract class ObiFluidFluidCommand : ObiFluidCommand
    {
        protected abstract void DoFluid(Obi.ObiFluidEmitterBlueprint fluid);

        protected sealed override void DoType(CachedObiFluid co)
        {
            if (co.isFluid)
            {
                DoFluid(co.fluid);
            }
            else
            {
                // Nothing is changed on the object in this case.
                SendLogMessages.LogError($"CachedObiFluid {co.id} is a granular fluid (expected a non-granular fluid).", GetType());
            }
        }
    }
}
