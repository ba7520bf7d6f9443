using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// The Replicant follows the hand to reach for a position.
    /// This component must be added to children of a WheelchairReplicant object.
    /// </summary>
    public class WheelchairReplicantReachForPosition : WheelchairReplicantReachForCommand
    {
        /// <summary>
        /// Target position of the hand.
        /// </summary>
        public Vector3 position;
        /// <summary>
        /// If true, the position is in world space. Otherwise, it is relative to the wheelchair.
        /// </summary>
        public bool absolute;

        /// <summary>
        /// Function to evaluate the desired position of the hand.
        /// </summary>
        /// <returns>The world space position of the hand to reach at the end of the action.</returns>
        protected override Vector3 GetPosition()
        {
            // When absolute is false, the position is in wheelchair local space and is converted
            // to world space.
            return absolute ? position : cr.go.transform.TransformPoint(position);
        }
    }
}
