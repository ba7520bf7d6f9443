using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Move the effect to an absolute position.
    /// </summary>
    public class TeleportVisualEffect : AdjustVisualEffectCommand
    {
        public Vector3 position;

        /// <summary>
        /// Sets the world position, even when the effect has a parent.
        /// </summary>
        protected override void DoVisualEffect(Transform tr)
        {
            tr.position = position;
        }
    }
}
