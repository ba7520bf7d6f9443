/*
 * Base for commands whose target object is a CachedObiFluid.
 */
using RALSADEX.Obi;
using UnityEngine;

namespace RALSADEXInput
{
    public abstract class ObiFluidCommand : ObjectTypeCommand<CachedObiFluid>
    {
    }
}
