/*
 * Builds a UI element on an existing canvas: a new child object gets a RectTransform placed by
 * anchor, pivot and offset, is recorded in the shared per-canvas table under its id, and is then
 * handed to the subclass, which supplies only the name and the final setup.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public abstract class AddUiCommand : UiElementCommand
    {
        public Vector2 anchor = new Vector2(.5f, .5f);
        public Vector2 pivot = new Vector2(.5f, .5f);
        public Vector2Int position = new Vector2Int(0, 0);

        protected abstract string GetName();
        /// <summary>
        /// The canvas must already be registered under canvas_id, because the indexers below throw
        /// otherwise; Dictionary.Add also throws if id is already used on that canvas.
        /// </summary>
        protected sealed override void DoUiElement()
        {
            RectTransform rect = new GameObject
            {
                name = GetName(),
                transform =
                {
                    parent = canvases[canvas_id].transform,
                    localPosition = Vector3.zero,
                    localScale = Vector3.one,
                    localEulerAngles = Vector3.zero
                }
            }.AddComponent<RectTransform>();
            // Equal min and max anchors pin the element to one point, so it keeps its own size;
            // with the defaults it sits centred on the canvas.
            rect.anchorMin = anchor;
            rect.anchorMax = anchor;
            rect.pivot = pivot;
            rect.anchoredPosition = position;
            rectTransforms[canvas_id].Add(id, rect);
            DoRectTransform(rect);
        }
        protected abstract void DoRectTransform(RectTransform rect);
    }
}
