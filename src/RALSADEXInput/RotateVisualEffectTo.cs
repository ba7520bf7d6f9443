/*
 * Sets the effect's world rotation to the given quaternion, overwriting its orientation instead of
 * rotating relative to it.
 */
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Rotate to quaternion.
    /// </summary>
    public class RotateVisualEffectTo : AdjustVisualEffectCommand
    {
        public Quaternion rotation;

        protected override void DoVisualEffect(Transform tr)
        {
            tr.rotation = rotation;
        }
    }
}
