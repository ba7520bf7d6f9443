/*
 * Sets the quad's world rotation to an absolute quaternion, replacing its current rotation rather
 * than adding to it.
 */
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Rotate to quaternion.
    /// </summary>
    public class RotateTexturedQuadTo : AdjustTexturedQuadCommand
    {
        public Quaternion rotation;

        protected override void DoTexturedQuad(MeshRenderer mr)
        {
            mr.transform.rotation = rotation;
        }
    }
}
