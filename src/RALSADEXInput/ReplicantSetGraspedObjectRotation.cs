using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Rotates an object being held.
    /// This component must be added to children of a Replicant object.
    /// </summary>
    public class ReplicantSetGraspedObjectRotation : ReplicantBaseArmCommand
    {
        /// <summary>
        /// Maintains the original palm rotation of the hand relative to the object, such that the local orientation of the object should stay the same from the point of view of the replicant.
        /// If the object is held by the Replicant's left arm and the angle is set to zero, the object should still look as it did before setting the rotation.
        /// </summary>
        public bool relative_to_hand = true;

        /// <summary>
        /// If true, set status when complete.
        /// </summary>
        public bool set_status = true;

        /// <summary>
        /// Rotation angle around the given axis to set to. In degrees.
        /// </summary>
        public float angle;

        /// <summary>
        /// Rotation axis for the object. Can only be local x or y or z axes (pitch, yaw or roll).
        /// </summary>
        public Utils.Axis axis;

        /// <summary>
        /// Rotate an object currently held by a hand.
        /// </summary>
        protected override void DoReplicantBaseArm()
        {
            int hand = (int)arm;
            // Rotating with an empty hand reports status 12, the same code used for grasp
            // failures.
            if (co.heldObjects[hand] == null)
            {
                if (set_status) { co.SetStatus(SendReplicantsCommand<RALSADEX.CachedReplicantBase>.STATUS_CANNOT_GRASP); }
                return;
            }
            // The angle is an absolute setting around the axis, not an increment.
            co.heldObjects[hand].SetRotation(angle, axis, relative_to_hand);
        }
    }
}
