using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Base command for textured quads.
    /// </summary>
    public abstract class TexturedQuadCommand : NonPhysicsObjectCommand<RALSADEX.NonPhysics.TexturedQuad, MeshRenderer>
    {
    }
}
