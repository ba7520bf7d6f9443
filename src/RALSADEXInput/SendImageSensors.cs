using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Every frame, send image sensor transforms.
    /// </summary>
    public class SendImageSensors : SendAvatarsCommand<SendImageSensors>
    {
        /// <summary>
        /// Appends one block of image sensor transform data per selected avatar.
        /// </summary>
        protected override byte[] GetData(AvatarBase avatar)
        {
            return avatar.GetImageSensorOutputData();
        }
    }
}
