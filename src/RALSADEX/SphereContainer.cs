/*
 * Container whose volume is a sphere of fixed radius centred on the transform's position. Rotation
 * has no effect, and hits fill the shared colliders buffer.
 */
using NetMQ;
using UnityEngine;
using FBOutput;


namespace RALSADEX
{
    public class SphereContainer : ContainerShape
    {
        private readonly float radius;

        public SphereContainer(float radius, Transform transform, int containerID, int objectID, ContainerTag tag) : base(transform, containerID, objectID, tag)
        {
            this.radius = radius;
        }

        protected override int GetColliders()
        {
            return Physics.OverlapSphereNonAlloc(transform.position, radius, colliders);
        }
    }
}
