using UnityEngine;

namespace RALSADEXInput
{
    public class SetAvatarMass : AvatarRigidbodyCommand
    {
        /// <summary>
        /// The mass value (in kg).
        /// </summary>
        public float mass;

        protected override void DoRigidbody(Rigidbody rigidbody)
        {
            // Mass in kg. It changes the velocity response to later impulse commands.
            rigidbody.mass = mass;
        }
    }
}
