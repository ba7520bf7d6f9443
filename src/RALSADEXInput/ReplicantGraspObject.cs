using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Assertions;
using RALSADEX;
using RALSADEX.Replicant;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// The Replicant grasps an object.
    /// This component must be added to children of a Replicant object.
    /// </summary>
    public class ReplicantGraspObject : ReplicantBaseArmCommand
    {
        /// <summary>
        /// ID of the object to grasp.
        /// </summary>
        public int object_id;

        /// <summary>
        /// If true, set status when the object cannot be grasped.
        /// </summary>
        public bool set_status = true;

        /// <summary>
        /// Distance from the object center to start following.
        /// The farther the value is from zero, the wider the Replicant's grasp will be.
        /// </summary>
        public float offset;

        /// <summary>
        /// The Replicant grasps an object.
        /// </summary>
        protected override void DoReplicantBaseArm()
        {
            int hand = (int)arm;
            // A hand that already holds something cannot grasp again. This reports status 10.
            if (co.heldObjects[hand] != null)
            {
                if (set_status) { co.SetStatus(SendReplicantsCommand<RALSADEX.CachedReplicantBase>.STATUS_ALREADY_HOLDING); }
                return;
            }
            // A fresh set is made for each grasp, so any candidate position can be chosen.
            HashSet<Transform> usedTargets = new HashSet<Transform>();
            if (!GetNearestPosition(object_id, ref usedTargets, out RALSADEX.CachedObjectBase target, out Transform _, out Transform nearest))
            {
                if (set_status) { co.SetStatus(SendReplicantsCommand<RALSADEX.CachedReplicantBase>.STATUS_CANNOT_GRASP); }
                return;
            }
            if (!(target is RALSADEX.CachedRigidbodyObject) && set_status)
            {
                co.SetStatus(SendReplicantsCommand<RALSADEX.CachedReplicantBase>.STATUS_CANNOT_GRASP);
            }
            if (!(target is RALSADEX.CachedRigidbodyObject)) { 
                if (set_status) { co.SetStatus(SendReplicantsCommand<RALSADEX.CachedReplicantBase>.STATUS_CANNOT_GRASP); }
                return;
            }

            RALSADEX.CachedRigidbodyObject rigidbodyObject = (RALSADEX.CachedRigidbodyObject)target;
            // Kinematic rigidbodies are refused for grasping.
            if (rigidbodyObject.rigidbody.isKinematic)
            {
                if (set_status) { co.SetStatus(SendReplicantsCommand<RALSADEX.CachedReplicantBase>.STATUS_CANNOT_GRASP); }
                return; 
            }
            // The held-object component is added to the grasped object itself. Storing it in the
            // hand slot marks the hand as occupied.
            HeldObject heldObject = target.go.AddComponent<HeldObject>();
            heldObject.Initialize(co, rigidbodyObject, nearest, co.GetEffector(arm), offset, arm);
            co.heldObjects[hand] = heldObject;
        }
    }
}
