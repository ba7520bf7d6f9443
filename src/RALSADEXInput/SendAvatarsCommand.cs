using System.Collections.Generic;
using NetMQ;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Send output data for each avatar.
    /// </summary>
    /// <typeparam name="T">The command type.</typeparam>
    public abstract class SendAvatarsCommand<T> : SendDataCommand<T> where T : SendDataCommand<T>
    {
        /// <summary>
        /// Avatar IDs of all of the avatars to send data on. If this is empty, data will send for all avatars.
        /// </summary>
        public List<string> ids = new List<string>();

        /// <summary>
        /// Get the avatar output data.
        /// </summary>
        /// <param name="avatar">The avatar.</param>
        /// <returns>The output data for that avatar.</returns>
        protected abstract byte[] GetData(AvatarBase avatar);

        /// <summary>
        /// Goes through every avatar and filters by ID, so IDs with no avatar are silently skipped.
        /// </summary>
        protected sealed override void GetOutputData(ref NetMQMessage data)
        {
            foreach (AvatarBase avatar in SimulationManager.Instance.sceneRoot.avatars.Values)
            {
                // An empty ID list means every avatar.
                if (ids.Count == 0 || ids.Contains(avatar.id))
                    AppendData(ref data, avatar);
            }
        }

        /// <summary>
        /// Append the data to the output data array.
        /// </summary>
        /// <param name="data">The output data array.</param>
        /// <param name="avatar">The avatar that sent the data.</param>
        protected virtual void AppendData(ref NetMQMessage data, AvatarBase avatar)
        {
            // The default appends the result of GetData; subclasses that append directly override
            // this and never call GetData.
            data.Append(GetData(avatar));
        }
    }
}
