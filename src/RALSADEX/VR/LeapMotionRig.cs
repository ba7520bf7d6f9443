/*
 * Base for rigs that use Leap Motion physics hands. On each physics step it rebuilds, per hand,
 * the list of ids of cached rigidbody objects that hand is grasping. Init builds the two-hand
 * array, finds the physics provider, snapshots the scene's rigidbody objects, and subscribes Step
 * to both the network physics event and the step-physics input. DestroyRig unsubscribes both. UI
 * presses set flags in buttonPresses, which this class only ever sets to true.
 */
using System.Collections.Generic;
using System.Linq;
using Leap.Unity.Interaction.PhysicsHands;
using RALSADEX.Replicant;
using UnityEngine;

namespace RALSADEX.VR {
    public abstract class LeapMotionRig : VRRig {
        [Header("Leap Motion")]
        [SerializeField]
        private PhysicsHand physicsHandLeft;
        [SerializeField]
        private PhysicsHand physicsHandRight;
        [HideInInspector]
        public PhysicsHand[] physicsHands;
        [HideInInspector]
        public bool[] buttonPresses = new bool[4];
        private PhysicsProvider physicsProvider;
        private CachedRigidbodyObject[] cachedRigidbodyObjects = new CachedRigidbodyObject[] { };

        public override void Init() {
            physicsHands = new PhysicsHand[] { physicsHandLeft, physicsHandRight };
            physicsProvider = GetComponentInChildren<PhysicsProvider>();

            // The snapshot must exist before Step runs, because Step iterates only this array.
            // Objects added later are not checked until this method is called again.
            SetCachedRigidbodyObjects();

            NetworkManager.onSimulatePhysics += Step;
            RALSADEXInput.StepPhysics.onStep += Step;
        }

        public override void DestroyRig(){
            NetworkManager.onSimulatePhysics -= Step;
            RALSADEXInput.StepPhysics.onStep -= Step;
        }

        public override void Teleport(Vector3 position)
        {
            VRManager.Instance.activeVRRig.transform.position = position;
        }

        /// <summary>
        ///  Called when the cachedRigidbodyObjects changes.
        /// </summary>
        public void SetCachedRigidbodyObjects() {
            cachedRigidbodyObjects = SimulationManager.Instance.sceneRoot.GetCachedObjects().OfType<CachedRigidbodyObject>().ToArray();
        }

        public void Press(int index) {
            buttonPresses[index] = true;
        }

        /// <summary>
        /// Called by NetworkManager.onSimulatePhysics.
        /// Check which rigidbody objects are grasped.
        /// </summary>
        private void Step() {
            // The lists are cleared on every step, so they describe only the current step's
            // grasps.
            graspedByLeftHand.Clear();
            graspedByRightHand.Clear();
            for (int i = 0; i < cachedRigidbodyObjects.Length; i++) {
                SetGrasped(cachedRigidbodyObjects[i], physicsHandLeft, ref graspedByLeftHand);
                SetGrasped(cachedRigidbodyObjects[i], physicsHandRight, ref graspedByRightHand);
            }
        }

        /// <summary>
        /// Check if an object is grasped. If so, add its id to the ids list.
        /// </summary>
        /// <param name="co">The cached rigidbody object.</param>
        /// <param name="hand">The physics hand.</param>
        /// <param name="ids">The list of ids that are grasped.</param>
        private void SetGrasped(CachedRigidbodyObject co, PhysicsHand hand, ref List<int> ids) {
            PhysicsHand physHand;
            // IsGraspingObject reports which hand holds the body. The id is added only when that
            // hand is the one being checked, so an object held by one hand never appears in the
            // other hand's list.
            if (physicsProvider.IsGraspingObject(co.rigidbody, out physHand) && hand == physHand)
                ids.Add(co.id);
        }
    }
}
