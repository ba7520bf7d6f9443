/*
 * Casts one ray from origin toward destination with no distance limit and appends a single raycast
 * frame.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class SendRaycast : SendRaycastCommand
    {
        protected override void GetOutputData(ref NetMQ.NetMQMessage data)
        {
            RaycastHit hit;
            // Destination only fixes the direction; hits beyond it are still found.
            bool success = Physics.Raycast(origin, (destination - origin).normalized, out hit);
            AppendRaycast(hit, success, ref data);
        }
    }
}
