using UnityEngine;
using UnityEngine.AI;

namespace RALSADEXInput
{
    /// <summary>
    /// Stops playing an animation in a humanoid.
    /// </summary>
    public class StopHumanoidAnimation : HumanoidCommand
    {
        /// <summary>
        /// Stop the humanoid's animation.
        /// </summary>
        protected override void DoType(RALSADEX.CachedHumanoid co)
        {
            // This stops the animation on the humanoid resolved by the base command.
            co.StopAnimation();
        }
    }
}
