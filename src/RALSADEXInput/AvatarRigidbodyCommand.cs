/*
 * Runs DoRigidbody with the avatar's Rigidbody when the avatar is found, and finishes the command
 * either way.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public abstract class AvatarRigidbodyCommand : AvatarCommand
    {
        public sealed override void Do()
        {
            if (Avatar != null)
                DoRigidbody(Avatar.GetComponent<Rigidbody>());
            isDone = true;
        }

        protected abstract void DoRigidbody(Rigidbody rigidbody);
    }
}
