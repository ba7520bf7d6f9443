using NetMQ;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Every frame, send field of view values of avatars (in degrees).
    /// </summary>
    public class SendFieldOfView : SendAvatarsCommand<SendFieldOfView>
    {
        /// <summary>
        /// The avatar appends field of view frames itself, bypassing GetData.
        /// </summary>
        protected override void AppendData(ref NetMQMessage data, AvatarBase avatar)
        {
            avatar.SendFieldOfView(ref data);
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
