using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Rotate by an axis.
    /// </summary>
    public class RotateVisualEffectBy : AdjustVisualEffectCommand
    {
        // The axis will rotate.
        public Utils.Axis axis = Utils.Axis.yaw;
        // If true, rotate in world space; else, local space.
        public bool is_world = true;
        // The angle in degrees.
        public float angle;

        /// <summary>
        /// Rotates by angle degrees about one axis, in world space or local space.
        /// </summary>
        protected override void DoVisualEffect(Transform tr)
        {
            tr.RotateBy(axis, angle, is_world);
        }
    }
}
