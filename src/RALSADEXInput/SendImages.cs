using NetMQ;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Every frame, send per-image avatar images, as configured in the avatar's image sensor component.
    /// </summary>
    public class SendImages : SendAvatarsCommand<SendImages>
    {
        /// <summary>
        /// Never called, because AppendData is overridden and captures images directly.
        /// </summary>
        protected override byte[] GetData(AvatarBase avatar)
        {
            return null;
        }

        /// <summary>
        /// Each capture may append more than one frame, depending on the avatar's image sensor
        /// settings.
        /// </summary>
        protected override void AppendData(ref NetMQMessage data, AvatarBase avatar)
        {
            avatar.CaptureImages(ref data);
        }
    }
}
