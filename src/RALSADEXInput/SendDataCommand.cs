using System;
using NetMQ;

namespace RALSADEXInput
{
    /// <summary>
    /// Send data on FixedUpdate.
    /// </summary>
    /// <typeparam name="T">The type of command.</typeparam>
    public abstract class SendDataCommand<T> : SingletonSubscriberCommand<T> where T : SendDataCommand<T>
    {
        /// <summary>
        /// The send frequency.
        /// </summary>
        public Frequency frequency;
        /// <summary>
        /// True if this command instance is subscribed to getting output data.
        /// </summary>
        private bool subscribed = false;

        /// <summary>
        /// Add to the output data to send on FixedUpdate.
        /// </summary>
        /// <param name="data">The data that will be sent.</param>
        protected abstract void GetOutputData(ref NetMQMessage data);

        /// <summary>
        /// Start responding to "get output data" events.
        /// </summary>
        protected override void Subscribe()
        {
            // A never frequency leaves the command unsubscribed, so Send is never called.
            if (frequency == Frequency.never)
                return;
            // The flag stops a second subscription, which would send the data twice each frame.
            if (!subscribed)
            {
                NetworkManager.getOutputData += this.Send;
                subscribed = true;
            }
        }

        protected override void Unsubscribe()
        {
            // Removing a handler that was never added has no effect, so this is harmless when not
            // subscribed.
            NetworkManager.getOutputData -= this.Send;
            subscribed = false;
        }

        /// <summary>
        /// Get the output data. If this command's send frequency is "once," unsubscribe after sending.
        /// </summary>
        /// <param name="data">The data that will be sent.</param>
        private void Send(ref NetMQMessage data)
        {
            // Reaching here with never means the frequency changed after subscribing.
            if (frequency == Frequency.never)
                throw new Exception("Tried sending when the frequency was never.");
            GetOutputData(ref data);
            // A once frequency sends a single frame and then detaches.
            if (frequency == Frequency.once)
                Unsubscribe();
        }
    }
}
