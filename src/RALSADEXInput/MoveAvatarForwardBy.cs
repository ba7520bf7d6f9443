using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Apply an impulse force to the avatar along its forward direction.
    /// </summary>
    public class MoveAvatarForwardBy : AvatarRigidbodyCommand
    {
        /// <summary>
        /// The force of the object.
        /// </summary>
        public float magnitude;

        protected override void DoRigidbody(Rigidbody rigidbody)
        {
            // Impulse along the avatar's current forward direction. With mass 2, magnitude 10
            // changes velocity by 5.
            rigidbody.AddForce(Avatar.transform.forward * magnitude, ForceMode.Impulse);
        }
    }
}
