using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Base command for visual effects.
    /// </summary>
    public abstract class AdjustVisualEffectCommand : VisualEffectCommand
    {
        /// <summary>
        /// Do something to the effect.
        /// </summary>
        /// <param name="tr">The effect.</param>
        protected abstract void DoVisualEffect(Transform tr);

        /// <summary>
        /// Sealed so every effect command shares this lookup; subclasses only act on an effect that
        /// was found.
        /// </summary>
        public sealed override void Do()
        {
            var ve = RALSADEX.NonPhysics.NonPhysicsObject<RALSADEX.NonPhysics.VisualEffectObject, Transform>.Get(id);
            // An unknown ID logs a warning and still ends the command.
            if (ve == null)
            {
                SendLogMessages.LogWarning("No effect found with ID: " + id, this.GetType());
                isDone = true;
                return;
            }
            DoVisualEffect(ve.transform);
            isDone = true;
        }
    }
}
