using System.Collections.Generic;
using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// The Replicant follows the hand to reach for an object.
    /// This component must be added to children of a Replicant object.
    /// </summary>
    public class ReplicantReachForObject : ReplicantReachForCommand
    {
        /// <summary>
        /// This set is static, so it is shared by every reach-for-object command until a Stop
        /// clears it.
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
            // If the object is missing, the hand reaches toward the world origin. That usually
            // fails the max_distance check.
            if (!GetNearestPosition(object_id, ref usedTargets, out _, out _, out Transform nearest))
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
