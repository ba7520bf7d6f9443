/*
 * Reports which objects overlap a rotated box centred on position.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class SendOverlapBox : SendOverlapCommand
    {
        public Vector3 half_extents;
        public Quaternion rotation;

        protected override Collider[] GetOverlap()
        {
            return Physics.OverlapBox(position, half_extents, rotation);
        }
    }
}
