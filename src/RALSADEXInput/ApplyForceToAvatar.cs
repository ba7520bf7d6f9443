using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Apply an impulse force to the avatar in a given direction.
    /// </summary>
    public class ApplyForceToAvatar : AvatarRigidbodyCommand
    {
        /// <summary>
        /// The normalized direction on which to move the object. The magnitude gets normalized during execution.
        /// </summary>
        public Vector3 direction = Vector3.forward;
        /// <summary>
        /// The force of the object.
        /// </summary>
        public float magnitude;

        protected override void DoRigidbody(Rigidbody rigidbody)
        {
            // Direction is normalized, so only magnitude sets the impulse size: (0,0,5) with
            // magnitude 2 gives (0,0,2). A zero direction normalizes to zero, so no force is
            // applied.
            rigidbody.AddForce((direction.normalized * magnitude), ForceMode.Impulse);
        }
    }
}
