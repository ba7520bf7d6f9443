/*
 * Sweeps an axis-aligned box from origin toward destination and appends one raycast frame for each
 * collider hit.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class SendBoxcast : SendRaycastCommand
    {
        public Vector3 half_extents;

        protected override void GetOutputData(ref NetMQ.NetMQMessage data)
        {
            RaycastHit[] hits = new RaycastHit[100];
            {
                // The sweep stops at the origin-destination distance, and the 100-slot buffer caps
                // the reported hits at 100.
                int size = Physics.BoxCastNonAlloc(origin, half_extents, (destination - origin).normalized, hits, Quaternion.identity, Vector3.Distance(origin, destination));
                for (int i = 0; i < size; i++)
                {
                    // Every entry here is a real hit, so isHit is always true.
                    AppendRaycast(hits[i], true, ref data);
                }
            }
        }
    }
}
