using System.Collections.Generic;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// The Replicant drops an object in its hand full of objects it is grasping.
    /// This component must be added to children of a Replicant object.
    /// </summary>
    public class ReplicantDropObject : ReplicantBaseArmCommand
    {
        /// <summary>
        /// Distance nearer to forward direction to place dropped object.
        /// </summary>
        public float offset_distance = 0.1f;

        /// <summary>
        /// If true, set status when complete.
        /// </summary>
        public bool set_status = true;

        /// <summary>
        /// Drops the held object and every object contained in it, moving each forward by the offset distance.
        /// </summary>
        protected override void DoReplicantBaseArm()
        {
            // The arm enum value is used directly as the index into the held-object slots.
            int hand = (int)arm;
            // An empty hand ends the command, reporting status 7 only when set_status is on.
            if (co.heldObjects[hand] == null)
            {
                if (set_status) { co.SetStatus(SendReplicantsCommand<RALSADEX.CachedReplicantBase>.STATUS_NOT_HOLDING); }
                return;
            }
            RALSADEX.CachedObjectBase heldMainObject = RALSADEX.SimulationManager.Instance.sceneRoot.GetCachedObject(co.heldObjects[hand].co.id, out bool found);
            if (!found) { if (set_status) { co.SetStatus(SendReplicantsCommand<RALSADEX.CachedReplicantBase>.STATUS_NOT_HOLDING); } return; }

            // Objects inside the held object's containers are released first, so they do not stay
            // parented to the hand.
            for (int i = 0; i < heldMainObject.containerShapes.Count; i++)
            {
                List<int> containedObjects = heldMainObject.containerShapes[i].GetContainedObjectIDs();
                for (int j = 0; j < containedObjects.Count; j++)
                {
                    // An entry equal to this command's id is skipped and never released here.
                    if (containedObjects[j] == id) { continue; }
                    RALSADEX.CachedObjectBase heldObject = RALSADEX.SimulationManager.Instance.sceneRoot.GetCachedObject(containedObjects[j], out found);
                    if (!found) { continue; }
                    DropObject(heldObject, hand);
                }
            }
            // The main object is released before its held-object component is dropped, because
            // DropObject reads that component's collision detection mode.
            DropObject(heldMainObject, hand);
            co.heldObjects[hand].Drop();
            // Clearing the slot frees this hand for a later grasp.
            co.heldObjects[hand] = null;
        }

        private void DropObject(RALSADEX.CachedObjectBase heldObject, int armIndex)
        {
            // Reparenting keeps the world pose, so the object does not jump when it leaves the
            // hand.
            heldObject.go.transform.SetParent(RALSADEX.SimulationManager.Instance.sceneRoot.transform, true);
            // The object moves along its own forward axis in world space by offset_distance.
            heldObject.go.transform.Translate(heldObject.go.transform.forward * offset_distance, Space.World);
            // Only rigidbody objects get their physics restored. Other cached objects are only
            // reparented and moved.
            if(!(heldObject is RALSADEX.CachedRigidbodyObject)) { return; }
            RALSADEX.CachedRigidbodyObject rigidbodyObject = (RALSADEX.CachedRigidbodyObject)heldObject;
            rigidbodyObject.rigidbody.isKinematic = false;
            rigidbodyObject.rigidbody.useGravity = true;
            // This restores the collision detection mode that the held-object component stored at
            // grasp time.
            rigidbodyObject.rigidbody.collisionDetectionMode = co.heldObjects[armIndex].collisionDetectionMode;
        }
    }
}
