using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Base for all commands for which an arm and hand need to be specified.
    /// </summary>
    public abstract class WheelchairReplicantArmCommand : ReplicantBaseArmCommand
    {
        /// <summary>
        /// Set from the effector for the arm, then used as the hand position in reach checks.
        /// </summary>
        protected Transform hand;

        protected RALSADEX.CachedWheelchairReplicant cr;

        protected abstract void DoReplicantArm();

        /// <summary>
        /// The arm effector is cached, and co is cast to the wheelchair type before DoReplicantArm
        /// runs.
        /// </summary>
        protected sealed override void DoReplicantBaseArm()
        {
            hand = co.GetEffector(arm);
            cr = (RALSADEX.CachedWheelchairReplicant)co;
            DoReplicantArm();
        }
    }
}
