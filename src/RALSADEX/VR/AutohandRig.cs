/*
 * A VR rig driven by AutoHand hands. Init subscribes to grab and release events on both hands and
 * registers the body and both hands as VR nodes in the scene cache. It stores their IDs so other
 * code can refer to them. Grab and release events are routed through shared helpers that add or
 * remove the grabbed object's ID in the per-hand list inherited from VRRig. DestroyRig detaches
 * the event listeners, and Teleport forwards to the AutoHand teleporter.
 */
using System.Collections.Generic;
using UnityEngine;
using Autohand;

namespace RALSADEX.VR
{
    public abstract class AutohandRig : VRRig
    {
        [Header("Rigidbodies")]
        public Rigidbody mainRigidbody;
        public Rigidbody leftHandRigidbody;
        public Rigidbody rightHandRigidbody;

        [Header("Variant")]
        public bool humanHands;
        
        [Header("AutoHand")]
        public HandPublicEvents leftHandEvents;
        public HandPublicEvents rightHandEvents;
        public Teleporter teleporter;

        [HideInInspector]
        public int mainBodyID;
        
        [HideInInspector]
        public int leftHandID;
        
        [HideInInspector]
        public int rightHandID;

        public override void Init()
        {
            this.leftHandEvents.OnGrab.AddListener(this.OnGrabLeft);
            this.leftHandEvents.OnRelease.AddListener(this.OnReleaseLeft);
            this.rightHandEvents.OnGrab.AddListener(this.OnGrabRight);
            this.rightHandEvents.OnRelease.AddListener(this.OnReleaseRight);

            // One unseeded generator is used for all three nodes. Its IDs are not checked against
            // the cache here, and CacheVRNode adds them as given.
            var random = new System.Random();
            
            var mainBodyObject = new CachedVRNode(this.mainRigidbody.gameObject, random.Next());
            this.mainBodyID = mainBodyObject.id;
            
            var leftHandObject = new CachedVRNode(this.leftHandRigidbody.gameObject, random.Next());
            this.leftHandID = leftHandObject.id;
            
            var rightHandObject = new CachedVRNode(this.rightHandRigidbody.gameObject, random.Next());
            this.rightHandID = rightHandObject.id;
            
            // Registering with the scene root makes these rigidbodies findable by ID and
            // GameObject through the object cache.
            SimulationManager.Instance.sceneRoot.CacheVRNode(mainBodyObject);
            SimulationManager.Instance.sceneRoot.CacheVRNode(leftHandObject);
            SimulationManager.Instance.sceneRoot.CacheVRNode(rightHandObject);
        }

        public override void DestroyRig()
        {
            // RemoveAllListeners clears every runtime listener on these four events, not only the
            // ones Init added. It does not remove the VR nodes from the cache.
            this.leftHandEvents.OnGrab.RemoveAllListeners();
            this.leftHandEvents.OnRelease.RemoveAllListeners();
            this.rightHandEvents.OnGrab.RemoveAllListeners();
            this.rightHandEvents.OnRelease.RemoveAllListeners();
        }

        public override void Teleport(Vector3 position)
        {
            this.teleporter.Teleport(position);
        }

        private void OnGrabLeft(Hand hand, Grabbable grabbable)
        {
            this.OnGrab(grabbable, ref this.graspedByLeftHand);
        }

        private void OnGrabRight(Hand hand, Grabbable grabbable)
        {
            this.OnGrab(grabbable, ref this.graspedByRightHand);
        }

        private void OnReleaseLeft(Hand hand, Grabbable grabbable)
        {
            this.OnRelease(grabbable, ref this.graspedByLeftHand);
        }

        private void OnReleaseRight(Hand hand, Grabbable grabbable)
        {
            this.OnRelease(grabbable, ref this.graspedByRightHand);
        }

        /// <summary>
        /// Grabbables without RalsadexVrGraspable are logged and not tracked.
        /// </summary>
        private void OnGrab(Grabbable grabbable, ref List<int> objectIDs)
        {
            // Only the grabbable's own GameObject is searched, not its parents or children.
            var graspable = grabbable.GetComponent<RalsadexVrGraspable>();
            if (graspable == null)
            {
                RALSADEXInput.SendLogMessages.LogError("RalsadexVrGraspable component not found on " + grabbable.name, GetType());
                return;
            }
            
            // List.Add accepts duplicates. If the same object is grabbed twice without a release,
            // its ID appears twice, and one release removes only one copy.
            objectIDs.Add(graspable.objectID);
        }
        
        private void OnRelease(Grabbable grabbable, ref List<int> objectIDs)
        {
            var graspable = grabbable.GetComponent<RalsadexVrGraspable>();
            if (graspable == null)
            {
                RALSADEXInput.SendLogMessages.LogError("RalsadexVrGraspable component not found on " + grabbable.name, GetType());
                return;
            }
            
            // Removing an ID that is not in the list does nothing, so a release without a matching
            // grab is ignored.
            objectIDs.Remove(graspable.objectID);
        }
    }
}
