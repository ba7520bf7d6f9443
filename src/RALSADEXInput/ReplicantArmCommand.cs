using UnityEngine;
using RALSADEX;
using RALSADEX.Replicant;
using RALSADEX.Robotics;
using RootMotion.FinalIK;

namespace RALSADEXInput
{
    /// <summary>
    /// Base for all commands of motion in Replicant objects.
    /// </summary>
    public abstract class ReplicantArmCommand : ReplicantBaseArmCommand
    {
        /// <summary>
        /// Effector for arm manipulation.
        /// </summary>
        protected IKEffector effector;
        /// <summary>
        /// The same replicant as co, cast to its full-body type so the FinalIK solver can be
        /// reached.
        /// </summary>
        protected RALSADEX.CachedReplicant cr;

        protected abstract void DoReplicantArm();

        /// <summary>
        /// Performs the action. Should be run at the start of the first possible simulation frame.
        /// Otherwise, LogError.
        /// </summary>
        protected sealed override void DoReplicantBaseArm()
        {
            // The cast throws if co is not a CachedReplicant.
            cr = (RALSADEX.CachedReplicant)co;
            // The hand effector is picked by arm, left or otherwise right.
            effector = arm == Arm.left ? cr.fullBodyIK.solver.leftHandEffector : cr.fullBodyIK.solver.rightHandEffector;
            DoReplicantArm();
        }
    }
}
