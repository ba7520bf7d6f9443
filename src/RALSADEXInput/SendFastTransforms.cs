using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Every frame, send fixed-length transform data.
    /// </summary>
    public class SendFastTransforms : SendFixedLengthObjectDataCommand<SendFastTransforms>
    {
        protected override string GetPrefix()
        {
            return "ftra";
        }

        protected override int GetOutputLength()
        {
            return (SIZE_VECTOR3 + SIZE_QUATERNION) * objectIds.Length;
        }

        protected override void SetOutputOnSubscribe()
        {
            // Do nothing.
        }

        /// <summary>
        /// All positions come first, then all rotations. With 3 objects the rotations start at 8 +
        /// 36 = 44.
        /// </summary>
        protected override void SetOutputOnUpdate()
        {
            // Prefix + size of transform data.
            int index = PREFIX_LENGTH;
            // Size of the Vector3 data per object.
            int rotationIndex = index + (SIZE_VECTOR3 * objectIds.Length);
            for (int i = 0; i < cachedObjects.Length; i++)
            {
                // Copy the vector3 into the byte array.
                cachedObjects[i].go.transform.position.CopyToBytes(output, index);
                // Incremement the index by the size of a vector3.
                index += SIZE_VECTOR3;
                // Copy the quaternion into the byte array.
                cachedObjects[i].go.transform.rotation.CopyToBytes(output, rotationIndex);
                // Incremement the index by the size of a quaternion.
                rotationIndex += SIZE_QUATERNION;
            }
        }
    }
}
