/*
 * Destroys every registered canvas together with its UI elements and empties both shared tables.
 */
using System.Linq;
using UnityEngine;

namespace RALSADEXInput
{
    public class DestroyAllUiCanvases : UiCommand
    {
        public override void Do()
        {
            // The keys are copied to an array first because canvases.Remove inside the loop would
            // break an enumeration over the live key collection.
            foreach (int canvas_id in canvases.Keys.ToArray())
            {
                if (rectTransforms.ContainsKey(canvas_id))
                {
                    foreach (int id in rectTransforms[canvas_id].Keys)
                    {
                        Object.Destroy(rectTransforms[canvas_id][id].gameObject);
                    }
                    rectTransforms.Remove(canvas_id);
                }

                // Object.Destroy is deferred to the end of the frame, while the table entry
                // disappears at once.
                Object.Destroy(canvases[canvas_id].gameObject);
                canvases.Remove(canvas_id);
            }
            isDone = true;
        }
    }
}
