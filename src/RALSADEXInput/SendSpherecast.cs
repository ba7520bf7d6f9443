/*
 * Sweeps a sphere from origin toward destination with no distance limit and appends one raycast
 * frame for each hit.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class SendSpherecast : SendRaycastCommand
    {
        public float radius;

        protected override void GetOutputData(ref NetMQ.NetMQMessage data)
        {
            RaycastHit[] hits = new RaycastHit[100];
            {
                // The 100-slot buffer caps the number of hits, and the size returned bounds the
                // loop.
                int size = Physics.SphereCastNonAlloc(origin, radius, (destination - origin).normalized, hits);
                for (int i = 0; i < size; i++)
                {
                    AppendRaycast(hits[i], true, ref data);
                }
            }
        }
    }
}
