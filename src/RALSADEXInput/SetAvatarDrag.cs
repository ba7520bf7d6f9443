using UnityEngine;

namespace RALSADEXInput
{
    public class SetAvatarDrag : AvatarRigidbodyCommand
    {
        /// <summary>
        /// The drag value.
        /// </summary>
        public float drag;

        /// <summary>
        /// The angular drag value.
        /// </summary>
        public float angular_drag = 0.05f;

        protected override void DoRigidbody(Rigidbody rigidbody)
        {
            // Goes through Avatar.SetDrag instead of the Rigidbody passed in.
            Avatar.SetDrag(drag, angular_drag);
        }
    }
}
