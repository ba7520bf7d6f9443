/*
 * Records which rigidbody objects and robot joints a replicant's capsule overlaps, once per
 * simulated physics step, in fixed-size parallel arrays. Initialize works out the capsule's
 * world-space size and subscribes to two events: onSimulatePhysics arms a check that runs on the
 * next Update, and onGotData clears the collision flags. Between resets, AddCollision keeps
 * filling free slots.
 */
using System;
using UnityEngine;

namespace RALSADEX.Replicant
{
    public class ReplicantCollisionListener: MonoBehaviour
    {
        /// <summary>
        /// Number of collision slots. Between resets, only the first ten distinct IDs are recorded.
        /// </summary>
        public const int MAX_NUM_COLLISIONS = 10;
        /// <summary>
        /// A single overlap buffer shared by every listener; OverlapCapsuleNonAlloc stores at most
        /// 500 colliders.
        /// </summary>
        private static readonly Collider[] OverlappedColliders = new Collider[500];
        private static readonly bool[] Falses = new bool[MAX_NUM_COLLISIONS];
        
        /// <summary>
        /// The four arrays are parallel. Slot j is meaningful only while isCollisions[j] is true,
        /// because the other arrays keep old values after a reset.
        /// </summary>
        [HideInInspector] public int[] collisionIDs = new int[MAX_NUM_COLLISIONS];
        [HideInInspector] public bool[] isCollisions = new bool[MAX_NUM_COLLISIONS];
        [HideInInspector] public bool[] isPenetrations = new bool[MAX_NUM_COLLISIONS];
        [HideInInspector] public float[] penetrationDistances = new float[MAX_NUM_COLLISIONS];
        [HideInInspector] public float radius;

        private bool listen;
        private CapsuleCollider capsuleCollider;
        private Vector3 axis;
        private float halfHeightMinusRadius;
        /// <summary>
        /// Set by onSimulatePhysics and cleared by Update, so the overlap query runs once per
        /// simulated step rather than every frame.
        /// </summary>
        private bool update = false;
        private int replicantID;

        public void Initialize(int replicantID, bool listenForCollisions)
        {
            this.replicantID = replicantID;
            listen = listenForCollisions;
            if (listen)
            {
                capsuleCollider = gameObject.GetComponent<CapsuleCollider>();

                if (capsuleCollider == null)
                {
                    listen = false;
                    return;
                }

                NetworkManager.onGotData += Reset;
                NetworkManager.onSimulatePhysics += OnSimulatePhysics;

                radius = 0;
                var height = 0f;
                var lossyScale = capsuleCollider.transform.lossyScale.Abs();

                // direction 0, 1 and 2 select the capsule's local X, Y and Z axes, and the radius
                // scales by the larger of the other two axes. Example: direction 1, lossyScale (2,
                // 3, 1), radius 0.5 and height 2 give radius 1 and height 6.
                if (capsuleCollider.direction == 0)
                {
                    radius = Mathf.Max(lossyScale.y, lossyScale.z) * capsuleCollider.radius;
                    height = lossyScale.x * capsuleCollider.height;
                    axis = Vector3.right;
                }
                else if (capsuleCollider.direction == 1)
                {
                    radius = Mathf.Max(lossyScale.x, lossyScale.z) * capsuleCollider.radius;
                    height = lossyScale.y * capsuleCollider.height;
                    axis = Vector3.up;
                }
                else
                {
                    radius = Mathf.Max(lossyScale.x, lossyScale.y) * capsuleCollider.radius;
                    height = lossyScale.z * capsuleCollider.height;
                    axis = Vector3.forward;
                }

                // Distance from the center to each end-sphere center; in the example above, 6 *
                // 0.5 - 1 = 2.
                halfHeightMinusRadius = height * 0.5f - radius;
            }
        }

        public void Update()
        {
            if (!listen || !update)
                return;
            update = false;
            var center = capsuleCollider.transform.TransformPoint(capsuleCollider.center);
            var localAxis = capsuleCollider.transform.TransformDirection(axis);
            
            // The two points are the capsule's end-sphere centers, placed along the axis after it
            // has been rotated into world space.
            var numOverlaps = Physics.OverlapCapsuleNonAlloc(center + localAxis * halfHeightMinusRadius, center - localAxis * halfHeightMinusRadius, radius, OverlappedColliders);
            for (var i = 0; i < numOverlaps; i++)
            {
                bool isRigidbody;
                GameObject go;
                // Colliders with neither a rigidbody nor an articulation body, such as static
                // geometry, are skipped.
                if (OverlappedColliders[i].attachedRigidbody != null)
                {
                    isRigidbody = true;
                    go = OverlappedColliders[i].attachedRigidbody.gameObject;
                }
                else if (OverlappedColliders[i].attachedArticulationBody != null)
                {
                    isRigidbody = false;
                    go = OverlappedColliders[i].attachedArticulationBody.gameObject;
                }
                else
                {
                    isRigidbody = false;
                    go = null;
                    continue;
                }

                if (isRigidbody)
                {
                    var id = SimulationManager.Instance.sceneRoot.GetObjectID(go, out var hasID);
                    // Skips objects the scene root has no ID for, and the replicant's own body.
                    if (!hasID || replicantID == id)
                        continue;
                    AddCollision(id, i);
                }
                else
                {
                    // An articulation body counts for the first robot whose GameObject map
                    // contains it. If no robot's map has it, no collision is recorded.
                    foreach (var robot in SimulationManager.Instance.sceneRoot.robots.Values)
                    {
                        if (!robot.articulationBodiesByGameObject.ContainsKey(go))
                            continue;
                        AddCollision(robot.articulationBodiesByGameObject[go].id, i);
                        break;
                    }
                }
            }
        }

        private void AddCollision(int id, int collisionIndex)
        {
            // Stops at the first free slot. An ID already held in a used slot is not added twice,
            // and when all slots are full the ID is dropped.
            for (var j = 0; j < collisionIDs.Length; j++)
            {
                if (isCollisions[j])
                {
                    if (collisionIDs[j] != id)
                        continue;
                    return;
                }

                isCollisions[j] = true;
                collisionIDs[j] = id;
                // Penetration is measured from this object's own transform pose, and
                // penetrationDistances[j] is filled through the out argument.
                isPenetrations[j] = Physics.ComputePenetration(capsuleCollider, transform.position, transform.rotation, OverlappedColliders[collisionIndex], OverlappedColliders[collisionIndex].transform.position, OverlappedColliders[collisionIndex].transform.rotation, out _, out penetrationDistances[j]);
                break;
            }
        }

        private void Reset()
        {
            // BlockCopy counts bytes. Each bool is one byte, so copying Falses.Length bytes clears
            // every slot.
            Buffer.BlockCopy(Falses, 0, isCollisions, 0, Falses.Length);
        }

        private void OnSimulatePhysics()
        {
            update = true;
        }

        private void OnDestroy()
        {
            NetworkManager.onGotData -= Reset;
            NetworkManager.onSimulatePhysics -= OnSimulatePhysics;
        }
    }
}
