using RALSADEX;
using System.Linq;
using System.Text;

namespace RALSADEXInput
{
    /// <summary>
    /// Sent every frame, provides the IDs of every avatar.
    /// </summary>
    public class SendAvatarIds : SendFixedLengthAvatarsDataCommand<SendAvatarIds>
    {
        /// <summary>
        /// Each avatar ID as an encoded byte array.
        /// </summary>
        private byte[][] encodedIds;

        protected override string GetPrefix()
        {
            return "avid";
        }

        protected override int GetOutputLength()
        {
            // Encoded here because the lengths are needed for the size; SetOutputOnSubscribe then
            // reuses the array.
            encodedIds = avatars.Select(a => Encoding.UTF8.GetBytes(a.id)).ToArray();
            // For ids "a" and "bc": 2 + 8 + 3 + 4 = 17 data bytes.
            return avatars.Length +                         // Avatar type enum
                4 * avatars.Length +                        // Avatar ID lengths
                encodedIds.Sum(id => id.Length) +           // Total length of avatar IDs
                4;                                          // Array length
        }

        protected override void SetOutputOnSubscribe()
        {
            // Copy the number of Ids.
            avatars.Length.CopyToBytes(output, PREFIX_LENGTH);
            // Layout after the prefix: count, all ID lengths, all ID bytes, then one type byte per
            // avatar at the end.
            int outputIndex = 12;
            // Starting index of encoded ID data.
            int encodedIdIndex = outputIndex + (avatars.Length * 4);
            // Starting index of avatar type enums.
            int avatarTypeIndex = output.Length - avatars.Length;
            for (int i = 0; i < encodedIds.Length; i++)
            {
                // Set the ID length.
                encodedIds[i].Length.CopyToBytes(output, outputIndex);
                outputIndex += 4;
                // Set the avatar ID.
                int lengthID = encodedIds[i].Length;
                System.Buffer.BlockCopy(encodedIds[i], 0, output, encodedIdIndex, lengthID);
                encodedIdIndex += lengthID;
                // Set the avatar type.
                byte avatarType;
                // FirstPersonAvatar is tested before SimpleBodyAvatar, so the first type that
                // matches wins.
                if (avatars[i] is FirstPersonAvatar)
                    avatarType = 2;
                else if (avatars[i] is SimpleBodyAvatar)
                    avatarType = 1;
                else
                    avatarType = 0;
                output[avatarTypeIndex] = avatarType;
                avatarTypeIndex++;
            }
        }

        /// <summary>
        /// The IDs are fixed at subscribe time, so nothing changes per frame.
        /// </summary>
        protected override void SetOutputOnUpdate()
        {
            // Do nothing.
        }
    }
}
