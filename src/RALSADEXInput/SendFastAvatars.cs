using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Every frame, send fixed-length avatar position and rotation data (Vector3 + Quaternion).
    /// </summary>
    public class SendFastAvatars : SendFixedLengthAvatarsDataCommand<SendFastAvatars>
    {
        protected override string GetPrefix()
        {
            return "fava";
        }

        /// <summary>
        /// Each avatar takes 12 bytes of position and 16 of rotation.
        /// </summary>
        protected override int GetOutputLength()
        {
            return avatars.Length * (SIZE_VECTOR3 + SIZE_QUATERNION);
        }

        protected override void SetOutputOnSubscribe()
        {
            // Do nothing.
        }

        /// <summary>
        /// All positions come first, then all rotations. With 2 avatars the rotations start at 8 +
        /// 24 = 32.
        /// </summary>
        protected override void SetOutputOnUpdate()
        {
            // Prefix + size of transform data.
            int index = PREFIX_LENGTH;
            // The starting byte for the rotations.
            int rotationIndex = index + (SIZE_VECTOR3 * avatars.Length);
            for (int i = 0; i < avatars.Length; i++)
            {
                // Copy the vector3 into the byte array.
                avatars[i].transform.position.CopyToBytes(output, index);
                // Incremement the index by the size of a vector3.
                index += SIZE_VECTOR3;
                // Copy the quaternion into the byte array.
                avatars[i].transform.rotation.CopyToBytes(output, rotationIndex);
                // Incremement the index by the size of a quaternion.
                rotationIndex += SIZE_QUATERNION;
            }
        }
    }
}
