using UnityEngine;
using UnityEngine.AI;
using RALSADEX;
using RootMotion.FinalIK;

namespace RALSADEXInput
{
    /// <summary>
    /// Base for all commands of motion in Replicant objects.
    /// </summary>
    public abstract class ReplicantArmMotionCommand : ReplicantArmCommand
    {
        /// <summary>
        /// The approximate duration of the action in seconds.
        /// </summary>
        public float duration;

        /// <summary>
        /// Time elapsed since the start of the action in seconds.
        /// </summary>
        protected float timeElapsed;

        /// <summary>
        /// Empty abstract function to be run before the action starts.
        /// </summary>
        protected abstract void InitializeArmAction();

        /// <summary>
        /// Empty abstract function to advance the arm motion towards the target by a step during simulation frame updates.
        /// </summary>
        protected abstract void AdvanceAction();

        /// <summary>
        /// Performs the action. Should be run at the start of the first possible simulation frame.
        /// Otherwise, LogError.
        /// </summary>
        protected sealed override void DoReplicantArm()
        {
            // Subscriptions are made before initialization, because initialization may call Stop
            // on failure and Stop must remove them.
            StepPhysics.onStep += AdvanceAction;
            NetworkManager.onSimulatePhysics += AdvanceAction;
            RALSADEX.Singleton<RALSADEX.RALSADEXScenesManager>.Instance.onEarlyUnloadScenes += Stop;
            InitializeArmAction();
        }

        /// <summary>
        /// Ends the action by unsubscribing it from simulation updates.
        /// </summary>
        protected virtual void Stop()
        {
            StepPhysics.onStep -= AdvanceAction;
            NetworkManager.onSimulatePhysics -= AdvanceAction;
            RALSADEX.Singleton<RALSADEX.RALSADEXScenesManager>.Instance.onEarlyUnloadScenes -= Stop;
        }
    }
}
