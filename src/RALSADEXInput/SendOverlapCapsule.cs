/*
 * Reports which objects overlap a capsule running from position to end with the given radius.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class SendOverlapCapsule : SendOverlapCommand
    {
        public Vector3 end;
        public float radius;

        protected override Collider[] GetOverlap()
        {
            return Physics.OverlapCapsule(position, end, radius);
        }
    }
}
