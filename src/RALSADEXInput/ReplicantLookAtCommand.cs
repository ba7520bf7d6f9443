using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Moves the look-at IK target from its current position to the goal over the duration,
    /// stepping on each physics step.
    /// </summary>
    public abstract class ReplicantLookAtCommand : ReplicantBaseCommand
    {
        /// <summary>
        /// The approximate duration of the action in seconds.
        /// </summary>
        public float duration = .1f;

        /// <summary>
        /// If true, set status when complete.
        /// </summary>
        public bool set_status = true;

        /// <summary>
        /// Current head target position.
        /// </summary>
        protected Vector3 startPosition;

        /// <summary>
        /// Time elapsed since the start of the action in seconds.
        /// </summary>
        float timeElapsed;

        /// <summary>
        /// Target head target position.
        /// </summary>
        Vector3 targetPosition;

        /// <summary>
        /// Empty abstract function to evaluate the desired position of the head's target empty object.
        /// </summary>
        /// <returns>The desired position of the head's target empty object.</returns>
        protected abstract Vector3 GetPosition();

        /// <summary>
        /// Starts to look at the target position.
        /// </summary>
        protected sealed override void DoReplicantBase()
        {
            // The start is the target's current position, so a new look continues from wherever
            // the last one left off.
            startPosition = co.lookAtIK.solver.target.position;
            targetPosition = GetPosition();
            co.lookAtIK.solver.IKPositionWeight = 1;
            // The action subscribes to both step sources and to scene unload. Stop removes all
            // three.
            StepPhysics.onStep += AdvanceAction;
            NetworkManager.onSimulatePhysics += AdvanceAction;
            RALSADEX.Singleton<RALSADEX.RALSADEXScenesManager>.Instance.onEarlyUnloadScenes += Stop;
        }

        /// <summary>
        /// Advances the action, stopping if the time is long enough that it is complete.
        /// </summary>
        void AdvanceAction()
        {
            if (co.go == null || co.lookAtIK.solver.target == null) { Stop(); return; }
            // Progress runs from 0 to 1. For example, with a duration of 0.1 and a fixed step of
            // 0.02, it ends on the sixth call.
            float t = timeElapsed / duration;
            float weight = 1 - t;
            // Progress is clamped so the last step lands exactly on the target.
            if (weight <= 0) { weight = 0; t = 1; }
            co.lookAtIK.solver.target.position = Vector3.Lerp(startPosition, targetPosition, t);
            if (weight <= 0) { Stop(); }
            // The elapsed time is added after use, so the first call uses t equal to 0.
            timeElapsed += Time.fixedDeltaTime;
        }

        /// <summary>
        /// Ends the action.
        /// </summary>
        void Stop()
        {
            // The target ends at the position evaluated at the start of the action, unless it is gone.
            if (co.lookAtIK.solver.target != null) { co.lookAtIK.solver.target.position = targetPosition; }
            // The IK weight returns to zero, handing head control back to the animation.
            co.lookAtIK.solver.IKPositionWeight = 0;
            StepPhysics.onStep -= AdvanceAction;
            NetworkManager.onSimulatePhysics -= AdvanceAction;
            RALSADEX.Singleton<RALSADEX.RALSADEXScenesManager>.Instance.onEarlyUnloadScenes -= Stop;
            if (set_status) { co.SetStatus(RALSADEX.Replicant.Status.success); }
        }
    }
}
