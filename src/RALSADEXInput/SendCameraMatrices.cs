/*
 * On each send, every selected avatar appends its own camera matrices to the message itself
 * instead of returning one byte array.
 */
using NetMQ;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Every frame, send each avatar's camera matrices.
    /// </summary>
    public class SendCameraMatrices : SendAvatarsCommand<SendCameraMatrices>
    {
        protected override void AppendData(ref NetMQMessage data, AvatarBase avatar)
        {
            avatar.SendCameraMatrices(ref data);
        }

        protected override byte[] GetData(AvatarBase avatar)
        {
            // Not reached through the base AppendData, since AppendData is overridden above.
            return null;
        }
    }
}
