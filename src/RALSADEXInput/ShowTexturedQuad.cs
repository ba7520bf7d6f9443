using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Enable or disable the image.
    /// </summary>
    public class ShowTexturedQuad : AdjustTexturedQuadCommand
    {
        public bool show = true;

        /// <summary>
        /// Turns the whole GameObject on or off, not only the renderer.
        /// </summary>
        protected override void DoTexturedQuad(MeshRenderer mr)
        {
            mr.gameObject.SetActive(show);
        }
    }
}
