using Obi;
using RALSADEX;
using RALSADEX.Obi;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Add a box container to a cloth volume cache object.
    /// </summary>
    public class AddBoxContainer : AddContainerShapeCommand
    {
        // The half extents of the box.
        public Vector3 half_extents = Vector3.one;
        // The rotation of the geometry, in Euler angles.
        public Vector3 rotation = Vector3.zero;

        /// <summary>
        /// Rotation is applied after parenting, so it is local to the object.
        /// </summary>
        protected override void SetGameObjectAfterParenting(GameObject go)
        {
            go.transform.localEulerAngles = rotation;
        }

        protected override ContainerShape GetShape(GameObject go)
        {
            // The box is stored by half extents, so (1,1,1) describes a 2 m cube.
            return new BoxContainer(half_extents, go.transform, container_id, id, tag);
        }
    }
}
