/*
 * Casts a ray from an avatar's camera through the current mouse position, reaching at most 1000
 * units, and appends one raycast frame.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class SendMouseRaycast : SendRaycastCommand
    {
        public string avatar_id = "a";

        protected override void GetOutputData(ref NetMQ.NetMQMessage data)
        {
            if (!RALSADEX.SimulationManager.Instance.sceneRoot.avatars.ContainsKey(avatar_id))
            {
                SendLogMessages.LogError("Could not find avatar with ID: " + avatar_id, GetType());
                // Returns before anything is appended, so an unknown avatar adds no frame at all.
                return;
            }
            RaycastHit hit;
            bool success = Physics.Raycast(RALSADEX.SimulationManager.Instance.sceneRoot.avatars[avatar_id].ImageSensor.ImageSynthesis.ImgCamera.ScreenPointToRay(Input.mousePosition), out hit, 1000f);
            // A miss still appends a frame, with the hit flag false.
            AppendRaycast(hit, success, ref data);
        }
    }
}
