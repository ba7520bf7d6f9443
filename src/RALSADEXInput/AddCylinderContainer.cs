using Obi;
using RALSADEX;
using RALSADEX.Obi;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Add a cylinder container to a cloth volume cache object.
    /// </summary>
    public class AddCylinderContainer : AddContainerShapeCommand
    {
        // The radius of the cylinder.
        public float radius = 0.5f;
        // The height of the cylinder.
        public float height = 1.0f;

        // The rotation of the cylinder, in Euler angles.
        public Vector3 rotation = Vector3.zero;

        protected override void SetGameObjectAfterParenting(GameObject go)
        {
            go.transform.localEulerAngles = rotation;
        }

        protected override ContainerShape GetShape(GameObject go)
        {
            // The container takes half the height, so a height of 1 gives 0.5 on each side of
            // center.
            return new CylinderContainer(radius, height / 2f, go.transform, container_id, id, tag);
        }
    }
}
