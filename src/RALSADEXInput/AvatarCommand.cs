/*
 * Base for commands aimed at one avatar, found by avatar_id in the scene root's avatars dictionary
 * on first access to Avatar and kept in a field.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public abstract class AvatarCommand : Command
    {
        /// <summary>
        /// The unique identifier of the avatar.
        /// </summary>
        public string avatar_id = "a";
        private AvatarBase avatar;
        protected AvatarBase Avatar
        {
            get
            {
                // A failed lookup logs and returns null without caching, so each later access
                // searches again.
                if (avatar == null)
                {
                    if (!RALSADEX.SimulationManager.Instance.sceneRoot.avatars.ContainsKey(avatar_id))
                    {
                        SendLogMessages.LogError("Could not find avatar with ID: " + avatar_id, GetType());
                        return null;
                    }
                    avatar = RALSADEX.SimulationManager.Instance.sceneRoot.avatars[avatar_id];
                }
                return avatar;
            }
        }

        private Transform sensorContainer;
    }
}
