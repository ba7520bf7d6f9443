/*
 * Adds a plain UI image, picking RGBA32 or RGB24 as its texture format from the rgba flag and
 * applying a tint colour and a raycast setting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Rendering;

namespace RALSADEXInput
{
    public class AddUiImage : AddUiImageCommand
    {
        public bool rgba = true;
        public Color color = Color.white;
        public bool raycast_target = true;

        protected override TextureFormat GetTextureFormat()
        {
            return (rgba) ? TextureFormat.RGBA32 : TextureFormat.RGB24;
        }

        protected override void DoImage(UnityEngine.UI.Image img)
        {
            // The colour multiplies the image, so white leaves the texture unchanged.
            img.color = color;
            img.raycastTarget = raycast_target;
        }

        protected override string GetName()
        {
            return "image";
        }
    }
}
