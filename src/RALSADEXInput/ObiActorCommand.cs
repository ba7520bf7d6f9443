using RALSADEX.Obi;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Base for all commands for ObiActor objects.
    /// </summary>
    public abstract class ObiActorCommand<T> : ObjectTypeCommand<T> where T : CachedObiActorBase
    {
    }
}
