using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// The Replicant looks at an object.
    /// This component must be added to children of a Replicant object.
    /// </summary>
    public class ReplicantLookAtObject : ReplicantLookAtCommand
    {
        /// <summary>
        /// ID of other object to look at.
        /// </summary>
        public int object_id;
        /// <summary>
        /// If true, the target will be located at the object's centroid. Otherwise, at the object's position.
        /// </summary>
        public bool use_centroid = true;

        /// <summary>
        /// Obtain a position in world space from an object ID.
        /// </summary>
        /// <returns>Desired position of the head's target empty object from this action, in world space.</returns>
        protected override Vector3 GetPosition()
        {
            CachedObjectBase targetObject = SimulationManager.Instance.sceneRoot.GetCachedObject(object_id, out bool found);
            // A missing object logs an error and falls back to the world origin.
            if (!found) { SendLogMessages.LogError($"Could not find object of ID {object_id}", GetType()); return new Vector3(); }
            // The centroid is read from boundsPositions by the centroid index of the
            // position-in-bounds enum.
            return use_centroid ? targetObject.boundsPositions[(int)Utils.PositionInBounds.centroid].position : targetObject.go.transform.position;
        }
    }
}
