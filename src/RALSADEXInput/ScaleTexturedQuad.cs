/*
 * Scales the quad's transform by scale_factor through the ScaleBy extension, after the base
 * command has found the quad by id.
 */
using UnityEngine;
namespace RALSADEXInput
{
    /// <summary>
    /// Scale the quad.
    /// </summary>
    public class ScaleTexturedQuad : AdjustTexturedQuadCommand
    {
        public Vector3 scale_factor = Vector3.one;

        protected override void DoTexturedQuad(MeshRenderer mr)
        {
            mr.transform.ScaleBy(scale_factor);
        }
    }
}
