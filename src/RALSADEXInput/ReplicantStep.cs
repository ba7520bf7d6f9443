using UnityEngine;
using UnityEngine.AI;
using RALSADEX.Replicant;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Updates the Replicant's actions once.
    /// This component must be added to children of a Replicant object.
    /// </summary>
    public class ReplicantStep : ReplicantBaseCommand
    {
        /// <summary>
        /// Updates the Replicant's actions once.
        /// </summary>
        protected override void DoReplicantBase()
        {
            // This advances the replicant's actions by exactly one update, outside the normal
            // loop.
            co.Update();
        }
    }
}
