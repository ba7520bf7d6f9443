using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Every frame, send avatar data.
    /// </summary>
    public class SendAvatars : SendAvatarsCommand<SendAvatars>
    {
        /// <summary>
        /// Sends one frame of the avatar's general output data per selected avatar.
        /// </summary>
        protected override byte[] GetData(AvatarBase avatar)
        {
            return avatar.GetOutputData();
        }
    }
}
