/*
 * Pushes objects that a Replicant's body parts are penetrating, all along one world-space
 * direction vector, in a single pass. For each body part, it scans every collision slot of that
 * part's collision listener, and a slot counts only when it is flagged as both a collision and a
 * penetration. Non-kinematic rigidbody objects are moved by setting their transform position, and
 * robots are moved through their root's teleport. Other object types are left where they are.
 */
using UnityEngine;
using UnityEngine.AI;
using RALSADEX;
using RALSADEX.Replicant;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// The Replicant attempts to push objects that are intersecting its body via its colliders.
    /// This component must be added to children of a Replicant object.
    /// </summary>
    public class ReplicantResolveColliderIntersections : ReplicantBaseCommand
    {
        /// <summary>
        /// Direction to push objects in world space.
        /// </summary>
        public Vector3 direction;
        /// <summary>
        /// Attempts to push objects that are intersecting its body via its colliders.
        /// </summary>
        protected override void DoReplicantBase()
        {
            {
                for (int i = 0; i < co.bodyParts.Length; i++)
                {
                    for (int j = 0; j < ReplicantCollisionListener.MAX_NUM_COLLISIONS; j++)
                    {
                        if (co.bodyParts[i].collisionListener.isCollisions[j] && co.bodyParts[i].collisionListener.isPenetrations[j])
                        {
                            CachedObjectBase collidedObject = SimulationManager.Instance.sceneRoot.GetCachedObject(co.bodyParts[i].collisionListener.collisionIDs[j], out bool found);
                            // The shift is direction times the sum of twice the listener radius
                            // and the penetration depth. For example, direction (1,0,0), radius
                            // 0.05 and depth 0.01 give a shift of 0.11 along x. Because direction
                            // is not normalized, its length also scales the push.
                            Vector3 directionalDistance = direction * (co.bodyParts[i].collisionListener.radius * 2 + co.bodyParts[i].collisionListener.penetrationDistances[j]);
                            if (collidedObject is CachedRigidbodyObject)
                            {
                                CachedRigidbodyObject rigidbodyObject = (CachedRigidbodyObject)collidedObject;
                                // Kinematic rigidbodies are not moved.
                                if (!rigidbodyObject.rigidbody.isKinematic)
                                {
                                    // The current detection mode is saved so that it can be
                                    // restored after the move.
                                    CollisionDetectionMode collisionDetectionMode = rigidbodyObject.rigidbody.collisionDetectionMode;
                                    rigidbodyObject.rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
                                    // The body is kinematic only while its transform is moved,
                                    // then switched back.
                                    rigidbodyObject.rigidbody.isKinematic = true;
                                    rigidbodyObject.go.transform.position += directionalDistance;
                                    rigidbodyObject.rigidbody.isKinematic = false;
                                    rigidbodyObject.rigidbody.collisionDetectionMode = collisionDetectionMode;
                                }
                            }
                            else if (collidedObject is CachedRobot)
                            {
                                CachedRobot robot = (CachedRobot)collidedObject;
                                robot.root.TeleportRoot(robot.root.transform.position + directionalDistance, robot.root.transform.rotation);
                            }
                        }
                    }
                }
            }
        }
    }
}
