/*
 * Adds an image that cuts a hole in an earlier image on the same canvas, by giving the two images
 * paired stencil materials and placing the cutout right after its base in drawing order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Rendering;

namespace RALSADEXInput
{
    public class AddUiCutout : AddUiImageCommand
    {
        public int base_id;

        protected override TextureFormat GetTextureFormat()
        {
            return TextureFormat.RGBA32;
        }

        /// <summary>
        /// The cutout never takes raycasts, and it gets its own copy of the mask material so that
        /// edits to one cutout's material leave the others alone.
        /// </summary>
        protected override void DoImage(Image img)
        {
            img.raycastTarget = false;
            img.material = Object.Instantiate(Resources.Load<Material>("Materials/ui_stencil_mask"));
            // If the base is missing or has no Image, an error is logged, but the cutout stays on
            // the canvas with its mask material.
            if (rectTransforms[canvas_id].ContainsKey(base_id))
            {
                Image baseImage = rectTransforms[canvas_id][base_id].GetComponent<Image>();
                if (baseImage != null)
                {
                    baseImage.material = Object.Instantiate(Resources.Load<Material>("Materials/ui_stencil_masked"));
                    // The sibling index one past the base draws the cutout immediately after the
                    // base, so the two materials meet in that order.
                    img.rectTransform.SetSiblingIndex(baseImage.rectTransform.GetSiblingIndex() + 1);
                }
                else
                {
                    SendLogMessages.LogError("Base rectTransform " + base_id + " is not an image.", GetType());
                }
            }
            else
            {
                SendLogMessages.LogError("Base rectTransform " + base_id + " not found.", GetType());
            }
        }

        protected override string GetName()
        {
            return "Inverted Mask";
        }
    }
}
