/*
 * Removes the textured quad registered under id from the non-physics object registry, finishing
 * within a single Do call.
 */
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Destroy the quad.
    /// </summary>
    public class DestroyTexturedQuad : TexturedQuadCommand
    {
        public override void Do()
        {
            RALSADEX.NonPhysics.NonPhysicsObject<RALSADEX.NonPhysics.TexturedQuad, MeshRenderer>.Remove(id);
            isDone = true;
        }
    }
}
