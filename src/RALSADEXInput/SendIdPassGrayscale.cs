using NetMQ;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Every frame, send grayscale values for each avatar, useful for detecting occlusion.
    /// </summary>
    public class SendIdPassGrayscale : SendAvatarsCommand<SendIdPassGrayscale>
    {
        /// <summary>
        /// The avatar appends the grayscale frame directly to the message, so GetData is bypassed.
        /// </summary>
        protected override void AppendData(ref NetMQMessage data, AvatarBase avatar)
        {
            avatar.SendIdPassGrayscale(ref data);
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
