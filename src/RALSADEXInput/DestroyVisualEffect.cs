/*
 * Removes the visual effect registered under id from the non-physics object registry and marks the
 * command done immediately.
 */
using UnityEngine;
using RALSADEX.NonPhysics;

namespace RALSADEXInput
{
    /// <summary>
    /// Destroy the effect.
    /// </summary>
    public class DestroyVisualEffect : VisualEffectCommand
    {
        public override void Do()
        {
            RALSADEX.NonPhysics.NonPhysicsObject<RALSADEX.NonPhysics.VisualEffectObject, Transform>.Remove(id);
            isDone = true;
        }
    }
}
