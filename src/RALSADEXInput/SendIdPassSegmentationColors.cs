using NetMQ;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Every frame, send non-image visible object segmentation colors.
    /// </summary>
    public class SendIdPassSegmentationColors : SendAvatarsCommand<SendIdPassSegmentationColors>
    {
        /// <summary>
        /// The avatar appends the segmentation colour frames directly to the message, so GetData is
        /// bypassed.
        /// </summary>
        protected override void AppendData(ref NetMQMessage data, AvatarBase avatar)
        {
            avatar.SendIdPassSegmentationColors(ref data);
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
