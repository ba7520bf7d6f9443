using System.Linq;
using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Every frame, send fixed-length image sensor transform data (rotation).
    /// </summary>
    public class SendFastImageSensors : SendFixedLengthAvatarsDataCommand<SendFastImageSensors>
    {
        /// <summary>
        /// The transform of each avatar's image sensor camera.
        /// </summary>
        private Transform[] cameras;

        protected override string GetPrefix()
        {
            return "fims";
        }

        /// <summary>
        /// The base call must come first, because it fills avatars.
        /// </summary>
        protected override void OnSubscribeBeforeSetOutput()
        {
            base.OnSubscribeBeforeSetOutput();
            // Camera transforms are cached once; each avatar needs an image sensor with a camera.
            cameras = avatars.Select(a => a.ImageSensor.ImageSynthesis.ImgCamera.transform).ToArray();
        }

        protected override int GetOutputLength()
        {
            return avatars.Length * (SIZE_QUATERNION);
        }

        protected override void SetOutputOnSubscribe()
        {
            // Do nothing.
        }

        /// <summary>
        /// Each rotation takes 16 bytes, written one after another from byte 8.
        /// </summary>
        protected override void SetOutputOnUpdate()
        {
            // Only transmit quaternion data.
            int index = PREFIX_LENGTH;
            for (int i = 0; i < cameras.Length; i++)
            {
                cameras[i].rotation.CopyToBytes(output, index);
                index += SIZE_QUATERNION;
            }
        }
    }
}
