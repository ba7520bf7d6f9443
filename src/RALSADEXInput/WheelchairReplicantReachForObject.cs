using System.Collections.Generic;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// The Replicant follows the hand to reach for an object.
    /// This component must be added to children of a WheelchairReplicant object.
    /// </summary>
    public class WheelchairReplicantReachForObject : WheelchairReplicantReachForCommand
    {
        /// <summary>
        /// This set is static and shared across these commands, and is cleared on Stop.
        /// </summary>
        protected static HashSet<Transform> usedTargets = new HashSet<Transform>();
        /// <summary>
        /// ID of the object to reach for.
        /// </summary>
        public int object_id;

        /// <summary>
        /// Function to evaluate the desired position of the hand.
        /// </summary>
        /// <returns>The world space position of the hand to reach at the end of the action.</returns>
        protected override Vector3 GetPosition()
        {
            // A missing object makes the target the world origin plus offset.
            if (!GetNearestPosition(object_id, ref usedTargets, out RALSADEX.CachedObjectBase target, out Transform _, out Transform nearest))
            {
                return new Vector3();
            }
            return nearest.position;
        }
        /// <summary>
        /// Ends the action and clears the used target positions.
        /// </summary>
        protected override void Stop()
        {
            base.Stop();
            // Clearing on Stop frees the used points for the next action group.
            usedTargets.Clear();
        }
    }
}
