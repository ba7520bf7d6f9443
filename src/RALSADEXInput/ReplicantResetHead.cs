using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// The Replicant resets its head to a relaxed position.
    /// This component must be added to children of a Replicant object.
    /// </summary>
    public class ReplicantResetHead : ReplicantLookAtCommand
    {
        /// <summary>
        /// Obtain the desired transform position of the Replicant's relaxed head position.
        /// </summary>
        /// <returns>The desired position.</returns>
        protected override Vector3 GetPosition()
        {
            // This also resets the target's rotation as a side effect of evaluating the position.
            co.lookAtIK.solver.target.rotation = Quaternion.identity;
            // The relaxed target is 1.1 units ahead of the head along the replicant's forward
            // axis.
            return co.GetHead().transform.position + co.go.transform.forward * 1.1f;
        }
    }
}
