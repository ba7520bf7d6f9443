/*
 * Switches a registered canvas from overlay to camera space on an avatar's image-sensor camera,
 * logging an error when the avatar or the canvas is missing.
 */
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Puts the canvas in front of the avatar's camera, plane_distance away.
    /// </summary>
    public class AttachUiCanvasToAvatar : UiCommand
    {
        public string avatar_id = "a";
        public float plane_distance = 0.101f;

        public override void Do()
        {
            // The avatar is checked first, so when both are missing only the avatar error is
            // logged.
            if (!SimulationManager.Instance.sceneRoot.avatars.ContainsKey(avatar_id))
            {
                SendLogMessages.LogError("Avatar " + avatar_id + " not found.", GetType());
            }
            else if (!canvases.ContainsKey(canvas_id))
            {
                SendLogMessages.LogError("UI canvas " + canvas_id + " not found.", GetType());
            }
            else
            {
                canvases[canvas_id].renderMode = UnityEngine.RenderMode.ScreenSpaceCamera;
                canvases[canvas_id].worldCamera = SimulationManager.Instance.sceneRoot.avatars[avatar_id].ImageSensor.ImageSynthesis.GetComponent<UnityEngine.Camera>();
                canvases[canvas_id].planeDistance = plane_distance;
            }
            // Set in every branch, so a failed attach still ends the command.
            isDone = true;
        }
    }
}
