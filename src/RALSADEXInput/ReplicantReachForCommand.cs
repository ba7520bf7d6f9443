using UnityEngine;
using UnityEngine.AI;
using RALSADEX;
using RALSADEX.Robotics;
using RootMotion.FinalIK;

namespace RALSADEXInput
{
    /// <summary>
    /// Base for all commands for which the Replicant's hand is reaching towars a target position over the course of the action.
    /// </summary>
    public abstract class ReplicantReachForCommand : ReplicantArmMotionCommand
    {
        /// <summary>
        /// Distance the hand has to be within the target position to set the status to success.
        /// </summary>
        public float arrived_at = .02f;

        /// <summary>
        /// If true, set status when complete.
        /// </summary>
        public bool set_status = true;

        /// <summary>
        /// The hand can reach at most this distance away from its starting position at the start of the action.
        /// If it exceeds this distance, the action does not start.
        /// </summary>
        public float max_distance = 1.5f;
        /// <summary>
        /// If true, and the action is using two hands, the other hand follows along the same direction towards another target position in parallel.
        /// </summary>
        public bool offhand_follows = false;
        /// <summary>
        /// Offset the target position.
        /// </summary>
        public Vector3 offset = Vector3.zero;

        /// <summary>
        /// Starting position of the hand in world space.
        /// </summary>
        Vector3 effectorStartPosition;
        /// <summary>
        /// Target world position of the hand.
        /// </summary>
        Vector3 position;
        /// <summary>
        /// Starting position of the other hand in world space.
        /// </summary>
        Vector3 offhandEffectorStartPosition;
        /// <summary>
        /// Offhand to move in parallel.
        /// </summary>
        IKEffector offhandEffector;
        /// <summary>
        /// Target world position of the other hand.
        /// </summary>
        Vector3 offhandPosition;

        /// <summary>
        /// Empty abstact function to get the target position in world space.
        /// </summary>
        /// <returns>The world space target position.</returns>
        protected abstract Vector3 GetPosition();

        /// <summary>
        /// Initializes the position of the hands and, if necessary, returns statuses for failure.
        /// </summary>
        protected sealed override void InitializeArmAction()
        {
            // The offset is added after GetPosition, so it also shifts object-based targets.
            position = GetPosition() + offset;
            // Both hands are set to half relative-position weight, even when only one arm moves.
            cr.fullBodyIK.solver.leftHandEffector.maintainRelativePositionWeight = .5f;
            cr.fullBodyIK.solver.rightHandEffector.maintainRelativePositionWeight = .5f;
            Vector3 effectorPosition = effector.bone.position;
            // The target is snapped to the current hand bone before the weight is set to 1, so the
            // hand does not jump.
            effector.target.position = effectorPosition;
            effectorStartPosition = effectorPosition;
            effector.positionWeight = 1;
            // Targets beyond max_distance from the hand stop the action before it starts and
            // report status 5.
            if (Vector3.Distance(effectorStartPosition, position) > max_distance)
            {
                Stop();
                if (set_status) { co.SetStatus(SendReplicantsCommand<RALSADEX.CachedReplicantBase>.STATUS_CANNOT_REACH); }
                return;
            }
            else if (offhand_follows)
            {
                // With arm index 0 (left), the left hand's position is used to measure the offset,
                // and the offhand is the right arm.
                Vector3 armOffset = position - co.bodyParts[arm == Arm.left ? (int)RALSADEX.Replicant.ReplicantBodyPart.hand_l : (int)RALSADEX.Replicant.ReplicantBodyPart.hand_r].go.transform.position;
                Arm offhand = arm == Arm.left ? Arm.right : Arm.left;
                // The offhand target is its own hand position plus the same offset, so both hands
                // move in parallel.
                offhandPosition = co.bodyParts[offhand == Arm.left ? (int)RALSADEX.Replicant.ReplicantBodyPart.hand_l : (int)RALSADEX.Replicant.ReplicantBodyPart.hand_r].go.transform.position + armOffset;
                offhandEffector = offhand == Arm.left ? cr.fullBodyIK.solver.leftHandEffector : cr.fullBodyIK.solver.rightHandEffector;
                Vector3 offhandEffectorPosition = offhandEffector.bone.position;
                offhandEffector.target.position = offhandEffectorPosition;
                offhandEffectorStartPosition = offhandEffectorPosition;
                offhandEffector.positionWeight = 1;
            }
        }

        /// <summary>
        /// Advances the action towards the target by a step, upon fixedUpdate.
        /// </summary>
        protected sealed override void AdvanceAction()
        {
            if (effector == null || effector.target == null) { Stop(); return; }
            // The duration must not be zero. At zero, t would be NaN or infinite.
            float t = timeElapsed / duration;
            if (t > 1) { t = 1; }
            effector.target.position = Vector3.Lerp(effectorStartPosition, position, t);
            if (offhand_follows)
            {
                offhandEffector.target.position = Vector3.Lerp(offhandEffectorStartPosition, offhandPosition, t);
            }
            // Success requires the hand's bone to end within arrived_at of the goal. The IK moves
            // the hand to a target on the next step, so the action ends one step after t reaches 1.
            if (timeElapsed >= duration + Time.fixedDeltaTime)
            {
                Stop();
                if (set_status) {
                    byte result = Vector3.Distance(effector.bone.position, position) <= arrived_at ? RALSADEX.Replicant.Status.success : RALSADEX.Replicant.Status.failure_to_stop_within_arrived_at_distance;
                    co.SetStatus(result);
                }
            }
            // The elapsed time is added after the lerp, so the first call uses t equal to 0.
            timeElapsed += Time.fixedDeltaTime;
        }
    }
}
