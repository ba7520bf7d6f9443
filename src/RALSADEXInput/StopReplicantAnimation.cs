using UnityEngine;
using UnityEngine.AI;
using RALSADEX.Replicant;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Stops the Replicant's current animation.
    /// This component must be added to children of a Replicant object.
    /// </summary>
    public class StopReplicantAnimation : ReplicantCommand
    {
        /// <summary>
        /// Stops the animation if one is playing.
        /// </summary>
        protected override void DoReplicant()
        {
            // The cached replicant is passed by ref so the animation can change it.
            if (co.animation != null) { co.animation.Stop(ref co); }
        }
    }
}
