using System;
using NetMQ;

namespace RALSADEXInput
{
    /// <summary>
    /// Base class for sending fixed-length data.
    /// Fixed-length requires two steps: When FixedUpdate(), set the send data, and on LateUpdate(), actually send it.
    /// </summary>
    /// <typeparam name="T">The command type.</typeparam>
    public abstract class SendFixedLengthDataCommand<T> : SendDataCommand<T> where T : SendDataCommand<T>
    {
        /// <summary>
        /// The first 4 bytes are left for other use and the prefix occupies bytes 4 to 7; the data
        /// starts at byte 8.
        /// </summary>
        protected const int PREFIX_LENGTH = 8;
        protected const int SIZE_VECTOR3 = 12;
        protected const int SIZE_QUATERNION = 16;

        /// <summary>
        /// This needs to run before setting the output array on subscribe.
        /// </summary>
        protected abstract void OnSubscribeBeforeSetOutput();
        /// <summary>
        /// Returns the string prefix to prepand to the output byte array.
        /// </summary>
        protected abstract string GetPrefix();
        /// <summary>
        /// Returns the total length, in bytes, of the data to send.
        /// </summary>
        protected abstract int GetOutputLength();
        /// <summary>
        /// Set the send data that doesn't change every frame. This is only called once on subscribe.
        /// </summary>
        protected abstract void SetOutputOnSubscribe();
        /// <summary>
        /// Set the send data that does change every frame. This is called every FixedUpdate().
        /// </summary>
        protected abstract void SetOutputOnUpdate();

        /// <summary>
        /// The data to send on a FixedUpdate() call.
        /// </summary>
        protected byte[] output = new byte[0];

        /// <summary>
        /// Construct an output array and pre-set its data.
        /// </summary>
        protected sealed override void Subscribe()
        {
            // The base subscribes first; the output array is built afterwards, even when the
            // frequency is never.
            base.Subscribe();
            OnSubscribeBeforeSetOutput();
            // For example, 2 avatars in SendFastAvatars need 8 + 2 × 28 = 64 bytes.
            output = new byte[PREFIX_LENGTH + GetOutputLength()];
            // Exactly 4 prefix bytes are copied, so every prefix needs to be at least 4 ASCII
            // characters.
            Buffer.BlockCopy(System.Text.Encoding.ASCII.GetBytes(GetPrefix()), 0, output, 4, 4);
            SetOutputOnSubscribe();
        }

        /// <summary>
        /// Stop sending data.
        /// </summary>
        protected sealed override void Unsubscribe()
        {
            base.Unsubscribe();
        }

        /// <summary>
        /// On LateUpdate(), send the data.
        /// </summary>
        /// <param name="data">The data to send in NetMQ format.</param>
        protected sealed override void GetOutputData(ref NetMQMessage data)
        {
            SetOutputOnUpdate();
            // A copy is appended, so later writes into output cannot change a message already
            // queued.
            byte[] copy = new byte[output.Length];
            Buffer.BlockCopy(output, 0, copy, 0, output.Length);
            data.Append(copy);
        }
    }
}
