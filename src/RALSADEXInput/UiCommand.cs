/*
 * Shared storage for UI commands: canvases keyed by canvas id, and the elements on each canvas
 * keyed by element id.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALSADEXInput
{
    public abstract class UiCommand : Command
    {
        /// <summary>
        /// Static, so every UI command works on the same tables; a canvas and its element table are
        /// added together.
        /// </summary>
        protected static Dictionary<int, Canvas> canvases = new Dictionary<int, Canvas>();
        protected static Dictionary<int, Dictionary<int, RectTransform>> rectTransforms = new Dictionary<int, Dictionary<int, RectTransform>>();

        public int canvas_id;
    }
}
