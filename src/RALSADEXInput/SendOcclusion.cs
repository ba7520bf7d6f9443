using System;
using NetMQ;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Every frame, checks if each object is occluded from each avatar's line of sight.
    /// </summary>
    public class SendOcclusion : SendAvatarsCommand<SendOcclusion>
    {
        /// <summary>
        /// Object IDs for each object to detect occlusion for.
        /// </summary>
        public int[] object_ids = new int[0];

        /// <summary>
        /// The same object ID list is checked against every selected avatar.
        /// </summary>
        protected override void AppendData(ref NetMQMessage data, AvatarBase avatar)
        {
            avatar.SendOcclusion(ref data, object_ids);
        }

        /// <summary>
        /// Never called, because AppendData is overridden and appends directly.
        /// </summary>
        protected override byte[] GetData(AvatarBase avatar)
        {
            return null;
        }
    }
}
