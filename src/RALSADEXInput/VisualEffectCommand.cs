using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Base command for visual effects.
    /// </summary>
    public abstract class VisualEffectCommand : NonPhysicsObjectCommand<RALSADEX.NonPhysics.VisualEffectObject, Transform>
    {
    }
}
