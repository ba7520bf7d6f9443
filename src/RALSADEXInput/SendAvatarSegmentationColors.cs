using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Every frame, send avatar per-object segmentation colors.
    /// </summary>
    public class SendAvatarSegmentationColors : SendAvatarsCommand<SendAvatarSegmentationColors>
    {
        /// <summary>
        /// Sends one frame of segmentation colour data per selected avatar.
        /// </summary>
        protected override byte[] GetData(AvatarBase avatar)
        {
            return avatar.GetSegmentationColorData();
        }
    }
}
