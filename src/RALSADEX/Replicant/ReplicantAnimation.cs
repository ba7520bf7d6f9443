using UnityEngine;

namespace RALSADEX.Replicant {
    /// <summary>
    /// Created when a Replicant performs an action. Used to manage the Replicant's body during the animation.
    /// </summary>
    public class ReplicantAnimation {
        /// <summary>
        /// Indices into co.bodyParts, localPositions and localRotations.
        /// </summary>
        private int[] bodyPartIndices = new int[]{};

        /// <summary>
        /// Create different sets depending on the animation.
        /// </summary>
        /// <param name="bodyPartIndices">The body parts to move.</param>
        public ReplicantAnimation(int[] bodyPartIndices) {
            this.bodyPartIndices = bodyPartIndices;
        }

        /// <summary>
        /// Each frame: advance the animation, copy the new local poses onto the listed body parts,
        /// then reposition held objects so they follow the moved effectors.
        /// </summary>
        public void Update(CachedReplicant co) {
            // Once the Replicant's GameObject is destroyed, the animation is stopped instead of
            // advanced.
            if (co.go == null) {
                Stop(ref co);
                return;
            }
            co.AdvanceOneFrame();
            for (int i = 0; i < bodyPartIndices.Length; i++) {
                co.bodyParts[bodyPartIndices[i]].go.transform.localPosition = co.localPositions[bodyPartIndices[i]];
                co.bodyParts[bodyPartIndices[i]].go.transform.localRotation = co.localRotations[bodyPartIndices[i]];
            }
            for (int i = 0; i < co.heldObjects.Length; i++) {
                if (co.heldObjects[i] != null) {
                    co.heldObjects[i].Set();
                }
            }
        }

        /// <summary>
        /// Stop the animation.
        /// </summary>
        /// <param name="co">The Replicant.</param>
        public void Stop(ref CachedReplicant co) {
            // StopAnimation runs before the animation reference is cleared.
            co.StopAnimation();
            co.animation = null;
        }
    } 
}
