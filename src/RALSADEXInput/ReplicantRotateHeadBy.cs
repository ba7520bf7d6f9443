using UnityEngine;
using UnityEngine.AI;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// The Replicant rotates its head by an angle relative to its forward.
    /// This component must be added to children of a Replicant object.
    /// </summary>
    public class ReplicantRotateHeadBy : ReplicantLookAtCommand
    {
        /// <summary>
        /// Rotation angle from the Replicant's awake position, in degrees.
        /// </summary>
        public float angle;
        /// <summary>
        /// Rotation axis, relative to the Replicant. Can only be local yaw or pitch axes.
        /// </summary>
        public Utils.Axis axis = Utils.Axis.yaw;

        /// <summary>
        /// Obtain the desired transform position of the Replicant's head position, looking relatively by an angle from its starting position.
        /// </summary>
        /// <returns>The desired position.</returns>
        protected override Vector3 GetPosition()
        {
            Transform head = co.GetHead().transform;
            // The target is detached while rotating so that RotateAround acts in world space, free
            // of its parent, and is then reattached.
            Transform originalParent = co.lookAtIK.solver.target.transform.parent;
            co.lookAtIK.solver.target.transform.parent = null;
            // The target is rotated around the head position by angle degrees about the chosen
            // axis.
            co.lookAtIK.solver.target.transform.RotateAround(head.transform.position, Utils.Axes[axis], angle);
            Vector3 result = co.lookAtIK.solver.target.position;
            co.lookAtIK.solver.target.transform.parent = originalParent;
            // The target is put back at the start position, so only the returned value carries the
            // rotation. The motion itself is done by the base class lerp.
            co.lookAtIK.solver.target.position = startPosition;
            return result;
        }
    }
}
