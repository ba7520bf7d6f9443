/*
 * Reports which objects overlap a sphere of the given radius centred on position.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class SendOverlapSphere : SendOverlapCommand
    {
        public float radius;

        protected override Collider[] GetOverlap()
        {
            return Physics.OverlapSphere(position, radius);
        }
    }
}
