using Obi;
using RALSADEX;
using RALSADEX.Obi;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Add a container shape to an Obi cloth volume.
    /// </summary>
    public abstract class AddContainerShapeCommand : ObjectCommand
    {
        // The local position of the container relative to the object's transform.
        public Vector3 position = Vector3.zero;
        // The ID of this container. These are objects that can have self-collisions with another.
        public int container_id;

        // The tag assigned to the container.
        public ContainerTag tag;

        /// <summary>
        /// Do something to the GameObject after setting the parent and local coordinates.
        /// </summary>
        /// <param name="go">The GameObject.</param>
        protected abstract void SetGameObjectAfterParenting(GameObject go);

        /// <summary>
        /// Returns the ContainerShape.
        /// </summary>
        /// <param name="go">The GameObject.</param>
        /// <returns></returns>
        protected abstract ContainerShape GetShape(GameObject go);

        /// <summary>
        /// Creates a child GameObject for the shape, places it in local space and records the shape
        /// on the cached object.
        /// </summary>
        protected sealed override void DoObject(CachedObject co)
        {
            var shape = new GameObject();
            shape.name = "container_shape_" + container_id;

            // Parent is set first so the next local position is relative to the object.
            shape.transform.parent = co.go.transform;
            shape.transform.localPosition = position;
            SetGameObjectAfterParenting(shape);

            // Each call adds a shape; the same container_id can appear more than once.
            co.containerShapes.Add(GetShape(shape));
        }
    }
}
