using System.Collections.Generic;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Base for all commands for which an arm and hand need to be specified.
    /// </summary>
    public abstract class ReplicantBaseArmCommand : ReplicantBaseCommand
    {
        /// <summary>
        /// The arm of the hand (left or right).
        /// </summary>
        public RALSADEX.Robotics.Arm arm;

        /// <summary>
        /// Implementation of <see cref="DoReplicantBase"/> for commands that specify an arm.
        /// </summary>
        protected abstract void DoReplicantBaseArm();

        /// <summary>
        /// Note: Do not inherit this function. Please inherit <see cref="DoReplicantBaseArm"/>.
        /// </summary>
        protected sealed override void DoReplicantBase()
        {
            DoReplicantBaseArm();
        }
        
        /// <summary>
        /// Get the nearest unused position of an object to the replicant's hand.
        /// </summary>
        /// <param name="objectID">ID of the object.</param>
        /// <param name="usedTargets">Hash-set of target positions that have been used already in this action group, that do not count towards evaluation.</param>
        /// <param name="target">Cached object of the ishape.</param>
        /// <param name="hand">Transform of the replicant's hand.</param>
        /// <param name="nearest">Transform of the container position that was selected.</param>
        /// <returns>True if succeded.</returns>
        protected bool GetNearestPosition(int objectID,ref HashSet<Transform> usedTargets, out RALSADEX.CachedObjectBase target, out Transform hand, out Transform nearest)
        {
            // The hand is assigned before the lookup so that the out parameter is set even when
            // the object is not found.
            hand = co.GetHand(arm);
            nearest = null;
            target = RALSADEX.SimulationManager.Instance.sceneRoot.GetCachedObject(objectID, out bool found);
            // When the object is missing, the caller gets false and nothing is added to the used
            // set.
            if (!found)
            {
                SendLogMessages.LogError($"Object not found: {objectID}", GetType());
                return false;
            }
            // Squared distances are compared, which ranks candidates the same as true distances
            // without a square root.
            float dist = float.PositiveInfinity;
            // Container positions are tried first. A target already in the used set is skipped, so
            // several calls in one action group pick different points.
            foreach (var i in target.emptyObjects.Keys)
            {
                float d = Vector3.SqrMagnitude(target.emptyObjects[i].position - hand.position);
                if(d < dist && !usedTargets.Contains(target.emptyObjects[i]))
                {
                    nearest = target.emptyObjects[i];
                    dist = d;
                }
            }
            // Bounds positions are searched only when no unused container position was found. The
            // distance carried over from the first loop is still infinite at that point.
            if (nearest == null)
            {
                for (int i = 0; i < target.boundsPositions.Length; i++)
                {
                    float d = Vector3.SqrMagnitude(target.boundsPositions[i].position - hand.position);
                    if (d < dist && !usedTargets.Contains(target.boundsPositions[i]))
                    {
                        nearest = target.boundsPositions[i];
                        dist = d;
                    }
                }
            }
            // The chosen transform is recorded so that later calls sharing this set will pass over
            // it.
            usedTargets.Add(nearest);
            return true;
        }
    }
}
