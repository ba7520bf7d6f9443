/*
 * Replaces the quad's image with one decoded from a base64 string.
 */
using System;
using UnityEngine;
using ProcGen;

namespace RALSADEXInput
{
    /// <summary>
    /// Set the image displayed on the quad.
    /// </summary>
    public class SetTexturedQuad : AdjustTexturedQuadCommand
    {
        public GridPoint dimensions;
        public string image;

        protected override void DoTexturedQuad(MeshRenderer mr)
        {
            // The old texture is destroyed first so each call does not leave its predecessor
            // loaded.
            if (mr.material.mainTexture != null)
                UnityEngine.Object.Destroy(mr.material.mainTexture);
            var texture = new Texture2D(dimensions.x, dimensions.y, TextureFormat.RGB24, false);
            // LoadImage decodes the bytes as an image file and may resize the texture, so
            // dimensions only sets the initial size.
            texture.LoadImage(Convert.FromBase64String(image));

            texture.Apply();

            mr.material.mainTexture = texture;
        }
    }
}
