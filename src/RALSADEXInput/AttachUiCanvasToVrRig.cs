/*
 * Moves a registered canvas into camera space on the head camera of the active VR rig, one unit in
 * front by default.
 */
using RALSADEX;
using RALSADEX.VR;

namespace RALSADEXInput
{
    public class AttachUiCanvasToVrRig : UiCommand
    {
        public float plane_distance = 1f;

        public override void Do()
        {
            // Without an active rig there is no camera to attach to, so only an error is logged.
            if (Singleton<VRManager>.Instance.activeVRRig == null)
            {
                SendLogMessages.LogError("No VR rig in the scene.", GetType());
            }
            else if (!canvases.ContainsKey(canvas_id))
            {
                SendLogMessages.LogError("UI canvas " + canvas_id + " not found.", GetType());
            }
            else
            {
                canvases[canvas_id].renderMode = UnityEngine.RenderMode.ScreenSpaceCamera;
                canvases[canvas_id].worldCamera = Singleton<VRManager>.Instance.activeVRRig.headCamera;
                canvases[canvas_id].planeDistance = plane_distance;
            }
            // Set whether or not the attach succeeded.
            isDone = true;
        }
    }
}
