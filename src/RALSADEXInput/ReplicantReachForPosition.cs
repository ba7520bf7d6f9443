using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// The Replicant follows the hand to reach for a position.
    /// This component must be added to children of a Replicant object.
    /// </summary>
    public class ReplicantReachForPosition : ReplicantReachForCommand
    {
        /// <summary>
        /// Target world position of the hand.
        /// </summary>
        public Vector3 position;

        /// <summary>
        /// Function to evaluate the desired position of the hand.
        /// </summary>
        /// <returns>The world space position of the hand to reach at the end of the action.</returns>
        protected override Vector3 GetPosition()
        {
            // The position is in world space and is used as given.
            return position;
        }
    }
}
