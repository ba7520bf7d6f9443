using UnityEngine;
using RALSADEX.Obi;

namespace RALSADEXInput
{
    /// <summary>
    /// Rotate an ObiActor.
    /// This object will be rotated by an angle relative to its rotation.
    /// </summary>
    public class RotateObiActorBy : ObiActorCommand<CachedObiActorBase>
    {
        /// <summary>
        /// True if rotation should be around world axes rather than local axes.
        /// </summary>
        public bool is_world = true;
        /// <summary>
        /// Rotation axis. Can only be local x or y or z axes (pitch, yaw or roll).
        /// </summary>
        public Utils.Axis axis = Utils.Axis.yaw;
        /// <summary>
        /// Angle to rotate by.
        /// </summary>
        public float angle;

        /// <summary>
        /// The rotation is relative to the current rotation, about world or local axes.
        /// </summary>
        protected override void DoType(CachedObiActorBase co)
        {
            // The angle is added to the current rotation.
            co.go.transform.RotateBy(axis, angle, is_world);
        }
    }
}
