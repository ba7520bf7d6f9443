using UnityEngine;
using UnityEngine.SceneManagement;

namespace RALSADEXInput
{
    /// <summary>
    /// Creating a canvas with an ID that already exists does nothing, and no error is logged.
    /// </summary>
    public class AddUiCanvas : UiCommand
    {
        public override void Do()
        {
            if (!canvases.ContainsKey(canvas_id))
            {
                Scene activeScene = SceneManager.GetActiveScene();
                // Switches scenes temporarily so the new GameObject lands in RALSADEXBase. The
                // previously active scene is restored right after.
                SceneManager.SetActiveScene(SceneManager.GetSceneByName("RALSADEXBase"));
                Canvas canvas = new GameObject { name = "Canvas" }.AddComponent<Canvas>();
                SceneManager.SetActiveScene(activeScene);
                canvas.renderMode = RenderMode.ScreenSpaceOverlay;
                canvases.Add(canvas_id, canvas);
                rectTransforms.Add(canvas_id, new System.Collections.Generic.Dictionary<int, RectTransform>());
            }
            isDone = true;
        }
    }
}
