using UnityEngine;

namespace RALSADEXInput
{
    /// <summary> 
    /// The Replicant looks at a position.
    /// This component must be added to children of a Replicant object.
    /// </summary>
    public class ReplicantLookAtPosition : ReplicantLookAtCommand
    {
        /// <summary>
        /// Position to look at in world space.
        /// </summary>
        public Vector3 position;

        /// <summary>
        /// Obtain a position in world space from a given position.
        /// </summary>
        /// <returns>Desired position of the head's target empty object from this action, in world space.</returns>
        protected override Vector3 GetPosition()
        {
            // The position is in world space and is returned unchanged.
            return position;
        }
    }
}
