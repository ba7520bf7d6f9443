using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Add a rigidbody. The object can now respond to forces.
    /// This component must be added to children of a Replicant object.
    /// </summary>
    public class AddReplicantRigidbody : ReplicantCommand
    {
        /// <summary>
        /// If true, the rigidbody is kinematic.
        /// </summary>
        public bool is_kinematic = true;

        /// <summary>
        /// If true, the Replicant will experience gravity.
        /// </summary>
        public bool use_gravity;

        /// <summary>
        /// Add a rigidbody to the Replicant.
        /// </summary>
        protected override void DoReplicant()
        {
            // Adding a rigidbody is not guarded, so the command is meant to be sent once per
            // replicant.
            Rigidbody rigidbody = co.go.AddComponent<Rigidbody>();
            rigidbody.isKinematic = is_kinematic;
            rigidbody.useGravity = use_gravity;
            // Speculative continuous detection is always set, regardless of the kinematic flag.
            rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
        }
    }
}
