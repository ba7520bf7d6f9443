/*
 * Keeps a grasped object attached to a replicant's hand by rebuilding a parent chain through a
 * pivot transform each time Set is called. Initialize stores the rigidbody's kinematic flag and
 * collision mode in public fields, then makes the body kinematic with speculative continuous
 * detection so physics does not fight the placement. SetRotation and SetOffset only store values
 * that the next Set applies. Drop removes this component.
 */
using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEX.Replicant {
    public class HeldObject : MonoBehaviour {
        public CachedRigidbodyObject co;
        private CachedReplicantBase replicant;
        private Transform pivot;
        private Transform effector;
        private float offset;
        private bool rotate;
        private float angle;
        private Utils.Axis axis;
        private bool relativeToHand = true;
        [HideInInspector]
        public bool isKinematic;
        [HideInInspector]
        public CollisionDetectionMode collisionDetectionMode;
        private Arm arm;

        /// <summary>
        /// co must already have a rigidbody. Its flags are read before they are overwritten, so the
        /// stored fields hold the values from before the grasp.
        /// </summary>
        public void Initialize(CachedReplicantBase replicant, CachedRigidbodyObject co, Transform pivot, Transform effector, float offset, Arm arm) {
            this.replicant = replicant;
            this.co = co;
            this.pivot = pivot;
            this.effector = effector;
            this.offset = offset;
            isKinematic = this.co.rigidbody.isKinematic;
            collisionDetectionMode = this.co.rigidbody.collisionDetectionMode;
            this.co.rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
            this.co.rigidbody.isKinematic = true;
            this.arm = arm;
        }

        /// <summary>
        /// This turns rotation on for every later Set, and nothing in this class turns it off
        /// again.
        /// </summary>
        public void SetRotation(float angle, Utils.Axis axis, bool relativeToHand) {
            this.rotate = true;
            this.angle = angle;
            this.axis = axis;
            this.relativeToHand = relativeToHand;
        }
        
        public void Drop() {
            Destroy(this);
        }

        public void SetOffset(float offset) {
            this.offset = offset;
        }

        /// <summary>
        /// Set the parenting and position of the held object.
        /// This should be called after the arm animation has finished.
        /// </summary>
        public void Set() {
            // Detaching the pivot first and then parenting the object under it means the pivot's
            // rotation and position carry the object along.
            pivot.parent = null;
            co.go.transform.parent = pivot;
            if (rotate) {
                Vector3 rotateAround; 
                if (relativeToHand) {
                    if (axis == Utils.Axis.pitch) {
                        rotateAround = effector.right;
                    } else if (axis == Utils.Axis.roll) {
                        rotateAround = effector.forward;
                    } else {
                        rotateAround = effector.up;
                    }
                } else {
                    if (axis == Utils.Axis.pitch) {
                        rotateAround = replicant.go.transform.right;
                    } else if (axis == Utils.Axis.roll) {
                        rotateAround = replicant.go.transform.forward;
                    } else {
                        rotateAround = replicant.go.transform.up;
                    }
                }
                pivot.rotation = Quaternion.AngleAxis(angle, rotateAround);
            }
            // The offset follows the hand's right axis and is mirrored for the left arm. For
            // example, an offset of 0.1 on the left arm puts the pivot 0.1 units along
            // -effector.right from the effector.
            Vector3 offsetDirection = arm == Arm.left ? -effector.right : effector.right;
            pivot.position = effector.position + (offset * offsetDirection);
            // This inverts the hierarchy. The object goes back under the scene root and keeps its
            // new world pose, and the pivot becomes its child, so the next Set starts from the
            // object again.
            co.go.transform.parent = SimulationManager.Instance.sceneRoot.transform;
            pivot.parent = co.go.transform;
            // Matching the pivot to the object's orientation means the next Set, which gives the
            // pivot an absolute rotation, leaves the object with exactly that world rotation.
            if (rotate) {
                pivot.localRotation = Quaternion.identity;
            }
        }
    }
}
