using UnityEngine;
using UnityEngine.AI;
using System.Linq;
using RALSADEX;
using RALSADEX.Replicant;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// A visual animation is played over the timeframe of the action. Typically performed along a specific bone or subset of bones.
    /// </summary>
    public class PlayReplicantAnimation : ReplicantCommand
    {
        /// <summary>
        /// Name of the animation to play.
        /// </summary>
        public string name;

        /// <summary>
        /// Play the animation in a forward direction or backward.
        /// </summary>
        public bool forward = true;

        /// <summary>
        /// Framerate of the animation, -1 for recorded framerate.
        /// </summary>
        public int framerate = -1;

        /// <summary>
        /// If true, animation will loop.
        /// </summary>
        public bool loop;

        public ReplicantBodyPart[] ik_body_parts = new ReplicantBodyPart[0];

        /// <summary>
        /// Play an animation on the Replicant.
        /// </summary>
        protected override void DoReplicant()
        {
            // The animation is started before the body-part list is recorded in the new animation
            // state.
            co.SetAnimation(name, framerate, forward, loop);
            // Body parts are passed to the animation as integer enum values.
            int[] bodyParts = ik_body_parts.Select(b => (int)b).ToArray();
            co.animation = new ReplicantAnimation(bodyParts);
            // The animation stops when scenes unload.
            RALSADEX.Singleton<RALSADEX.RALSADEXScenesManager>.Instance.onEarlyUnloadScenes += co.StopAnimation;
        }
    }
}
