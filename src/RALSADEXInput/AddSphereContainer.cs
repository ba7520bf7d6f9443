using Obi;
using RALSADEX;
using RALSADEX.Obi;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Add a sphere container to a cloth volume cache object.
    /// </summary>
    public class AddSphereContainer : AddContainerShapeCommand
    {
        // The radius of the sphere.
        public float radius = 0.5f;

        /// <summary>
        /// A sphere looks the same from every angle, so it needs no rotation.
        /// </summary>
        protected override void SetGameObjectAfterParenting(GameObject go)
        {
            // Do nothing.
        }

        protected override ContainerShape GetShape(GameObject go)
        {
            return new SphereContainer(radius, go.transform, container_id, id, tag);
        }
    }
}
