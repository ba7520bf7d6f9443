/*
 * Finds which cached objects lie inside a container volume attached to a transform, then reports
 * them. Each subclass only supplies GetColliders, which fills the shared static colliders buffer
 * and returns a hit count. GetContainedObjectIDs turns those hits into distinct cached object ids,
 * excluding the container's own object. GetData wraps the id pair, tag and overlap ids in a
 * Containment FlatBuffer frame. Because every container writes into the same buffer, a query's
 * results must be read before another container queries.
 */
using FBOutput;
using FlatBuffers;
using NetMQ;
using System.Collections.Generic;
using UnityEngine;


namespace RALSADEX
{
    public class BoxContainer : ContainerShape
    {
        /// <summary>
        /// Half the box size on each local axis, as Physics.OverlapBoxNonAlloc expects.
        /// </summary>
        private readonly UnityEngine.Vector3 halfExtents;

        public BoxContainer(UnityEngine.Vector3 halfExtents, Transform transform, int containerID, int objectID, ContainerTag tag) : base(transform, containerID, objectID, tag)
        {
            this.halfExtents = halfExtents;
        }

        protected override int GetColliders()
        {
            return Physics.OverlapBoxNonAlloc(transform.position, halfExtents, colliders, transform.rotation);
        }
    }

    public abstract class ContainerShape
    {
        private readonly int containerID;
        private readonly int objectID;
        private readonly int[] ids;
        private readonly byte tag;
        protected readonly Transform transform;
        /// <summary>
        /// Shared by all containers; its capacity of 100 caps how many hits one query can report.
        /// </summary>
        protected static Collider[] colliders = new Collider[100];

        public ContainerShape(Transform transform, int containerID, int objectID, ContainerTag tag)
        {
            this.transform = transform;
            this.containerID = containerID;
            this.objectID = objectID;
            // Serialized in this order: object id first, then container id.
            ids = new int[] { this.objectID, this.containerID };
            this.tag = (byte)tag;
        }

        // Returns the raw data to be sent back
        public void GetData(ref NetMQMessage data)
        {
            List<int> overlaps = GetContainedObjectIDs();
            // Nothing is appended when the container holds no cached objects.
            if (overlaps.Count > 0)
            {
                FlatBufferBuilder fbb = new FlatBufferBuilder(1);
                Containment.FinishContainmentBuffer(fbb, Containment.CreateContainment(fbb, Containment.CreateIdsVectorBlock(fbb, ids), tag, Containment.CreateOverlapIdsVectorBlock(fbb, overlaps.ToArray()), false, false));
                data.Append(fbb.SizedByteArray());
            }
        }

        public List<int> GetContainedObjectIDs()
        {
            int numColliders = GetColliders();
            List<int> overlaps = new List<int>();
            for (int i = 0; i < numColliders; i++)
            {
                // Colliders without a rigidbody are ignored; several colliders on one rigidbody
                // resolve to one id, which the Contains check de-duplicates.
                if (colliders[i].attachedRigidbody == null)
                    continue;

                bool isCached;
                int ID = SimulationManager.Instance.sceneRoot.GetObjectID(colliders[i].attachedRigidbody.gameObject, out isCached);
                // Uncached objects and the container's own object are excluded.
                if (isCached && ID != objectID && !overlaps.Contains(ID))
                    overlaps.Add(ID);
            }

            return overlaps;
        }

        protected abstract int GetColliders();
    }

    public class CylinderContainer : ContainerShape
    {
        private readonly float radius;
        private readonly float half_height;
        /// <summary>
        /// Separate buffers are needed because both result sets must be kept while they are
        /// intersected into colliders.
        /// </summary>
        private static Collider[] boxOverlaps = new Collider[100];
        private static Collider[] capsuleOverlaps = new Collider[100];

        public CylinderContainer(float radius, float half_height, Transform transform, int containerID, int objectID, ContainerTag tag) : base(transform, containerID, objectID, tag)
        {
            this.radius = radius;
            this.half_height = half_height;
        }

        protected override int GetColliders()
        {
            // The box bounds the cylinder: radius across, half_height along its axis.
            int numBoxOverlaps = Physics.OverlapBoxNonAlloc(transform.position, new UnityEngine.Vector3(radius, half_height, radius), boxOverlaps, transform.rotation);
            if (numBoxOverlaps == 0)
                return 0;

            UnityEngine.Vector3 heightVector = transform.rotation * UnityEngine.Vector3.up;
            // The capsule runs from the top cap to the bottom cap along the transform's up axis.
            // The box trims the capsule's rounded ends and the capsule trims the box corners, so a
            // collider in both approximates the cylinder.
            int numCapsuleOverlaps = Physics.OverlapCapsuleNonAlloc(transform.position + heightVector * half_height, transform.position - heightVector * half_height, radius, capsuleOverlaps);

            int index = 0;
            for (int i = 0; i < numBoxOverlaps; i++)
            {
                // The search is limited to numCapsuleOverlaps so stale entries from earlier
                // queries don't match. For example, 5 box hits and 3 capsule hits write at most 3
                // colliders.
                if (System.Array.IndexOf(capsuleOverlaps, boxOverlaps[i], 0, numCapsuleOverlaps) >= 0)
                {
                    colliders[index] = boxOverlaps[i];
                    index++;
                }
            }

            return index;
        }
    }
}
