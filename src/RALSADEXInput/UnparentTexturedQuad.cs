using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Unparent the quad from its current parent.
    /// </summary>
    public class UnparentTexturedQuad : AdjustTexturedQuadCommand
    {
        /// <summary>
        /// Moves the quad to the scene top level and keeps its world transform.
        /// </summary>
        protected override void DoTexturedQuad(MeshRenderer mr)
        {
            mr.transform.parent = null;
        }
    }
}
