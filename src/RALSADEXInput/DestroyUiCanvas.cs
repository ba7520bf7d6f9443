/*
 * Destroys one registered canvas and all elements recorded under it, then removes both table
 * entries; an unknown canvas_id only logs an error.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class DestroyUiCanvas : UiCommand
    {
        public override void Do()
        {
            if (!canvases.ContainsKey(canvas_id))
            {
                SendLogMessages.LogError("UI canvas " + canvas_id + " not found.", GetType());
            }
            else
            {
                if (rectTransforms.ContainsKey(canvas_id))
                {
                    // Only the per-canvas table is read in this loop, and it is dropped only after
                    // the loop ends, so enumeration stays valid.
                    foreach (int id in rectTransforms[canvas_id].Keys)
                    {
                        Object.Destroy(rectTransforms[canvas_id][id].gameObject);
                    }
                    rectTransforms.Remove(canvas_id);
                }

                Object.Destroy(canvases[canvas_id].gameObject);
                canvases.Remove(canvas_id);
            }
            isDone = true;
        }
    }
}
