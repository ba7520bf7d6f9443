using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Base for all commands for which the wheelchair's hand is reaching towars a target position over the course of the action.
    /// </summary>
    public abstract class WheelchairReplicantReachForCommand : WheelchairReplicantArmCommand
    {
        /// <summary>
        /// The approximate duration of the action in seconds.
        /// </summary>
        public float duration;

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
        /// Target position start in world space.
        /// </summary>
        Vector3 startPosition;
        /// <summary>
        /// Target world position of the hand.
        /// </summary>
        Vector3 targetPosition;
        Transform target;

        /// <summary>
        /// Progress from 0 to 1 and the step per physics update.
        /// </summary>
        float t;
        float dt;

        /// <summary>
        /// Target position of the other hand.
        /// </summary>
        Vector3 offhandStartPosition;
        Transform offhandTarget;
        Vector3 offhandTargetPosition;

        /// <summary>
        /// Get the target position of the hand to reach in world space.
        /// </summary>
        /// <returns>The desired target position.</returns>
        protected abstract Vector3 GetPosition();

        /// <summary>
        /// Starts the action. If the target is too far away, stops and sets the status of the component if desired.
        /// </summary>
        protected sealed override void DoReplicantArm()
        {
            // Progress starts at 0. The step is the fixed time divided by duration. For example,
            // 0.02 / 0.5 gives 0.04, which takes 25 steps to the goal.
            t = 0;
            dt = Time.fixedDeltaTime / duration;
            // Subscriptions come first, so the early Stop below can unsubscribe them.
            StepPhysics.onStep += AdvanceAction;
            NetworkManager.onSimulatePhysics += AdvanceAction;
            Vector3 position = GetPosition();
            targetPosition = position + offset;
            target = arm == RALSADEX.Robotics.Arm.left ? cr.wheelchairReplicant.leftHandTarget : cr.wheelchairReplicant.rightHandTarget;
            startPosition = target.position;
            // Reach distance is measured from the hand target, not the hand.
            if (Vector3.Distance(startPosition, targetPosition) > max_distance)
            {
                Stop();
                if (set_status) { co.SetStatus(SendReplicantsCommand<CachedWheelchairReplicant>.STATUS_CANNOT_REACH); }
                return;
            }
            else if (offhand_follows)
            {
                offhandTarget = arm == RALSADEX.Robotics.Arm.left ? cr.wheelchairReplicant.rightHandTarget : cr.wheelchairReplicant.leftHandTarget;
                // The offset is measured from the moving hand before it is added to the offhand's
                // position.
                Vector3 armOffset = position - cr.GetHand(arm == RALSADEX.Robotics.Arm.left ? RALSADEX.Robotics.Arm.left : RALSADEX.Robotics.Arm.right).position;
                offhandTargetPosition = cr.GetHand(arm == RALSADEX.Robotics.Arm.left ? RALSADEX.Robotics.Arm.right : RALSADEX.Robotics.Arm.left).position + armOffset;
                offhandStartPosition = offhandTarget.position;
            }
        }


        /// <summary>
        /// Advances the action towards the target by a step, upon fixedUpdate.
        /// </summary>
        void AdvanceAction()
        {
            if (hand == null) { Stop(); return; }
            // The lerp uses t before it advances, so the first step keeps the start position.
            target.position = Vector3.Lerp(startPosition, targetPosition, t);
            if (offhand_follows)
            {
                offhandTarget.position = Vector3.Lerp(offhandStartPosition, offhandTargetPosition, t);
            }
            // The IK moves the hand to a target on the next step, so the hand is judged one step
            // after t reaches 1.
            if (t >= 1 + dt)
            {
                Stop();
                if (set_status)
                {
                    // Arrival is judged by where the actual hand ended, not by the target.
                    byte result = Vector3.Distance(hand.position, targetPosition) <= arrived_at ? RALSADEX.Replicant.Status.success : RALSADEX.Replicant.Status.failure_to_stop_within_arrived_at_distance;
                    cr.SetStatus(result);
                }
                return;
            }
            else if (t < 1 + dt)
            {
                t += dt;
                // Progress is clamped one step past 1; the lerp clamps it to 1, so the last two
                // steps land exactly on the target.
                if (t > 1 + dt) { t = 1 + dt; }
            }
        }

        protected virtual void Stop()
        {
            StepPhysics.onStep -= AdvanceAction;
            NetworkManager.onSimulatePhysics -= AdvanceAction;
        }
    }
}
