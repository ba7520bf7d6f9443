using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Move the image to an absolute position.
    /// </summary>
    public class TeleportTexturedQuad : AdjustTexturedQuadCommand
    {
        public Vector3 position;

        /// <summary>
        /// Sets the world position even when the quad has a parent.
        /// </summary>
        protected override void DoTexturedQuad(MeshRenderer mr)
        {
            mr.transform.position = position;
        }
    }
}
