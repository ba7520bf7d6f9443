using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    public class MoveAvatarTo : AvatarRigidbodyCommand
    {
        /// <summary>
        /// The position to move to.
        /// </summary>
        public Vector3 position;

        protected override void DoRigidbody(Rigidbody rigidbody)
        {
            // World-space target, moved through the Rigidbody rather than the Transform.
            rigidbody.MovePosition(position);
        }
    }
}
