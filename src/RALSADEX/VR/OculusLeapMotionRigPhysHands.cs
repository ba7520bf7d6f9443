/*
 * A rig whose Init and DestroyRig do nothing. Only Teleport acts, and it moves the active rig held
 * by VRManager. Initialized reports true only when both hand flags are true.
 */
using Leap.Unity;
using Leap.Unity.Interaction.PhysicsHands;
using UnityEngine;

namespace RALSADEX.VR {
    public class OculusLeapMotionRigPhysHands : VRRig {
        [Header("Leap Motion")]
        private bool initializedHandLeft = false;
        private bool initializedHandRight = false;

        public bool Initialized {
            get {
                return initializedHandLeft && initializedHandRight;
            }
        }

        public override void Init() {
        }

        public override void DestroyRig(){
        }

        public override void Teleport(Vector3 position)
        {
            VRManager.Instance.activeVRRig.transform.position = position;
        }
    }
}
