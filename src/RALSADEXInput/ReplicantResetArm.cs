using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// The Replicant releases its hand's IK effector over the course of the action.
    /// This component must be added to children of a Replicant object.
    /// </summary>
    public class ReplicantResetArm : ReplicantArmMotionCommand
    {
        /// <summary>
        /// If true, set status when complete.
        /// </summary>
        public bool set_status = true;

        /// <summary>
        /// Nothing to initialize.
        /// </summary>
        protected override void InitializeArmAction() { }

        /// <summary>
        /// Advances the action towards the target by a step, upon fixedUpdate.
        /// </summary>
        protected override void AdvanceAction()
        {
            if (effector == null || effector.target == null) { Stop(); return; }
            // The action needs a nonzero duration. The weight fades linearly from 1 to 0.
            float t = timeElapsed / duration;
            if (t > 1) { t = 1; }
            // At weight 0, the animation fully drives the hand again.
            effector.positionWeight = 1 - t;
            if (t >= 1)
            {
                Stop();
                if (set_status) { co.SetStatus(RALSADEX.Replicant.Status.success); }
            }
            timeElapsed += Time.fixedDeltaTime;
        }
    }
}
