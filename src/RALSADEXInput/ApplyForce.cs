/*
 * Casts a ray from origin towards target and applies an impulse of the given magnitude to the
 * first rigidbody it hits.
 */
using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    public class ApplyForce : Command
    {
        private const float MAX_DISTANCE = 1000f;

        public Vector3 origin;
        public Vector3 target;
        public float magnitude;

        public override void Do()
        {
            RaycastHit hit;
            Ray ray = new Ray(origin, (target - origin).normalized);
            // ~9 clears bits 0 and 3, so colliders on layers 0 and 3 are ignored.
            int mask = ~9;

            // A miss, or a hit on a collider without a rigidbody, applies nothing but still
            // finishes the command.
            if (Physics.Raycast(ray, out hit, MAX_DISTANCE, mask) && hit.rigidbody != null)
            {
                // The impulse points along the normalised ray, so its strength equals magnitude
                // whatever the origin–target distance.
                hit.rigidbody.AddForceAtPosition(ray.direction * magnitude, hit.point, ForceMode.Impulse);
            }

            isDone = true;
        }
    }
}
