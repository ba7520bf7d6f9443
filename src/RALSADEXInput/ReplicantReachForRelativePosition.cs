using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// The Replicant follows the hand to reach for a position.
    /// The position is relative to the Replicant's empty object for the arm.
    /// This component must be added to children of a Replicant object.
    /// </summary>
    public class ReplicantReachForRelativePosition : ReplicantReachForCommand
    {
        /// <summary>
        /// Target position of the hand, local to the arm's empty object.
        /// </summary>
        public Vector3 position;

        /// <summary>
        /// Function to evaluate the desired position of the hand.
        /// </summary>
        /// <returns>The world space position of the hand to reach at the end of the action.</returns>
        protected override Vector3 GetPosition()
        {
            // The arm's empty object is repositioned so the local position converts to world space
            // through its parent.
            Transform emptyObject = co.emptyObjects[(int)arm];
            // This permanently moves the empty object.
            emptyObject.localPosition = position;
            return emptyObject.position;
        }
    }
}
