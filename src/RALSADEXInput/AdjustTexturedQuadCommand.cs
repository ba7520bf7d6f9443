using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Base command for textured quads.
    /// </summary>
    public abstract class AdjustTexturedQuadCommand : TexturedQuadCommand
    {
        /// <summary>
        /// Do something to the textured quad.
        /// </summary>
        /// <param name="mr">The textured quad.</param>
        protected abstract void DoTexturedQuad(MeshRenderer mr);

        /// <summary>
        /// Sealed so every quad command shares this lookup; subclasses only act on a quad that was
        /// found.
        /// </summary>
        public sealed override void Do()
        {
            var tq = RALSADEX.NonPhysics.NonPhysicsObject<RALSADEX.NonPhysics.TexturedQuad, MeshRenderer>.Get(id);
            // An unknown ID logs a warning and still ends the command, so the queue does not stall
            // on it.
            if (tq == null)
            {
                SendLogMessages.LogWarning("No quad found with ID: " + id, this.GetType());
                isDone = true;
                return;
            }
            DoTexturedQuad(tq.component);
            isDone = true;
        }
    }
}
