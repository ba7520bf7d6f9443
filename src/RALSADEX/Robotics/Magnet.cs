/*
 * Lets a magnet pick up target rigidbody objects it touches. On a collision, or on a later physics
 * step while still touching, a target's Rigidbody is destroyed, its settings are saved, its mass
 * is added to the magnet, and it is parented to the magnet. Drop reverses this: it rebuilds the
 * Rigidbody from the saved values, reparents the object to the scene root and subtracts the mass.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RALSADEX.Robotics
{
    [RequireComponent(typeof(Collider))]
    [RequireComponent(typeof(ArticulationBody))]
    public class Magnet : MonoBehaviour
    {
        /// <summary>
        /// Snapshot of a Rigidbody's settings taken before Grasp destroys it, so that Set can
        /// rebuild an equivalent one.
        /// </summary>
        private struct CachedRigidbody
        {
            public float mass;
            public float drag;
            public float angularDrag;

            public Vector3 centerOfMass;
            public CollisionDetectionMode collisionDetectionMode;

            public bool kinematic;
            public bool gravity;

            public CachedRigidbodyObject cr;

            public CachedRigidbody(CachedRigidbodyObject cr)
            {
                mass = cr.rigidbody.mass;
                drag = cr.rigidbody.drag;
                angularDrag = cr.rigidbody.angularDrag;
                centerOfMass = cr.rigidbody.centerOfMass;
                collisionDetectionMode = cr.rigidbody.collisionDetectionMode;
                kinematic = cr.rigidbody.isKinematic;
                gravity = cr.rigidbody.useGravity;
                this.cr = cr;
            }

            public void Set(ArticulationBody articulationBody)
            {
                var rbody = cr.go.AddComponent<Rigidbody>();

                rbody.mass = mass;
                rbody.drag = drag;
                rbody.angularDrag = angularDrag;
                rbody.centerOfMass = centerOfMass;
                rbody.collisionDetectionMode = collisionDetectionMode;
                // The rebuilt body takes the magnet's current velocity and angular velocity, so a
                // dropped object keeps the motion it had while held.
                rbody.velocity = articulationBody.velocity;
                rbody.angularVelocity = articulationBody.angularVelocity;

                rbody.isKinematic = kinematic;
                rbody.useGravity = gravity;

                // cr is a reference type, so this updates the shared cached object to point at the
                // new Rigidbody.
                cr.rigidbody = rbody;
            }
        }

        
        /// <summary>
        /// Rebuilt from heldObjects after every Grasp and Drop, so it always lists the currently
        /// held IDs.
        /// </summary>
        public int[] heldObjectIDsArray = new int[0];

        private ArticulationBody articulationBody;

        private ArticulationBody ArticulationBody
        {
            get
            {
                if (articulationBody == null)
                    articulationBody = GetComponent<ArticulationBody>();
                return articulationBody;
            }
        }
        
        private List<int> targets = new List<int>();
        private Dictionary<int, CachedRigidbody> heldObjects = new Dictionary<int, CachedRigidbody>();
        /// <summary>
        /// Objects the magnet is touching. Held objects are never removed, because OnCollisionExit
        /// ignores them.
        /// </summary>
        private HashSet<CachedRigidbodyObject> collidingWith = new HashSet<CachedRigidbodyObject>();

        public void Init()
        {
            NetworkManager.onSimulatePhysics += OnSimulatePhysics;
        }

        /// <summary>
        /// Returns false if the ID is not held. The Rigidbody is rebuilt before the mass is
        /// subtracted. Example: a 1 kg magnet holding 0.5 kg goes back to 1 kg. If the ID is still
        /// in targets, the next OnSimulatePhysics grasps it again, because the object is still in
        /// collidingWith.
        /// </summary>
        public bool Drop(int id)
        {
            if (!heldObjects.ContainsKey(id))
                return false;
            heldObjects[id].Set(ArticulationBody);
            heldObjects[id].cr.go.transform.parent = SimulationManager.Instance.sceneRoot.transform;
            ArticulationBody.mass -= heldObjects[id].mass;
            heldObjects.Remove(id);
            heldObjectIDsArray = heldObjects.Keys.ToArray();
            return true;
        }

        /// <summary>
        /// Stores the caller's list itself, not a copy, so later changes to that list change what
        /// gets grasped.
        /// </summary>
        public void SetTargets(List<int> targets)
        {
            this.targets = targets;
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.collider.attachedRigidbody == null)
                return;
            var o = SimulationManager.Instance.sceneRoot.GetCachedObject(collision.collider.attachedRigidbody.gameObject, out var hasObject);
            if (!hasObject || !(o is CachedRigidbodyObject) || heldObjects.ContainsKey(o.id))
                return;
            var cr = o as CachedRigidbodyObject;
            // Skips objects whose Rigidbody has already been destroyed.
            if (cr.rigidbody == null)
                return;
            if (targets.Contains(cr.id))
                Grasp(cr);
            // Kept even when grasped immediately, so a target that arrives later can still be
            // picked up by OnSimulatePhysics.
            collidingWith.Add(cr);
        }

        private void OnCollisionExit(Collision collision)
        {
            if (collision.collider.attachedRigidbody == null)
                return;
            var o = SimulationManager.Instance.sceneRoot.GetCachedObject(collision.collider.attachedRigidbody.gameObject, out var hasObject);
            if (!hasObject || !(o is CachedRigidbodyObject) || heldObjects.ContainsKey(o.id))
                return;
            collidingWith.Remove(o as CachedRigidbodyObject);
        }

        private void OnDestroy()
        {
            NetworkManager.onSimulatePhysics -= OnSimulatePhysics;
            collidingWith.Clear();
            heldObjects.Clear();
        }

        /// <summary>
        /// Grasps objects that were already touching when they became targets.
        /// </summary>
        private void OnSimulatePhysics()
        {
            foreach (var c in collidingWith)
            {
                if (c.rigidbody == null)
                    continue;
                if (targets.Contains(c.id) && !heldObjects.ContainsKey(c.id))
                    Grasp(c);
            }
        }

        private void Grasp(CachedRigidbodyObject cr)
        {
            heldObjects.Add(cr.id, new CachedRigidbody(cr));
            heldObjectIDsArray = heldObjects.Keys.ToArray();
            ArticulationBody.mass += cr.rigidbody.mass;
            // Destroy takes effect at the end of the frame. After that the Unity null check on
            // cr.rigidbody is true, which is why OnSimulatePhysics skips it.
            Destroy(cr.rigidbody);
            cr.go.transform.parent = transform;
        }
    }
}
