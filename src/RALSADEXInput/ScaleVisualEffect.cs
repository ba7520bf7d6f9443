/*
 * Scales the effect's transform by scale_factor through ScaleBy once the base command has found
 * the effect by id.
 */
using UnityEngine;
namespace RALSADEXInput
{
    /// <summary>
    /// Scale the effect.
    /// </summary>
    public class ScaleVisualEffect : AdjustVisualEffectCommand
    {
        public Vector3 scale_factor = Vector3.one;

        protected override void DoVisualEffect(Transform tr)
        {
            tr.ScaleBy(scale_factor);
        }
    }
}
