using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Unparent the effect from its current parent.
    /// </summary>
    public class UnparentVisualEffect : AdjustVisualEffectCommand
    {
        /// <summary>
        /// Returns the effect to the scene root, where textured quads go to the top level instead.
        /// </summary>
        protected override void DoVisualEffect(Transform tr)
        {
            tr.parent = SimulationManager.Instance.sceneRoot.transform;
        }
    }
}
