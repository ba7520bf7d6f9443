using System;
using System.Collections.Concurrent;
using FBOutput;
using NetMQ;
using FlatBuffers;
using UnityEngine;
using NaughtyAttributes;

namespace RALSADEXInput
{
    /// <summary>Subscribe to log messages (error, warning, message) sent by Unity.</summary>
    [RequireComponent(typeof(SendLogMessagesInitializer))]
    public class SendLogMessages : SingletonSubscriberCommand<SendLogMessages>
    {
        /// <summary>Serialized log messages waiting to be sent.</summary>
        private static ConcurrentQueue<FlatBufferBuilder> messages = new ConcurrentQueue<FlatBufferBuilder>();

        /// <summary>If true, log messages are serialized and sent.</summary>
        private static bool send = false;

        /// <summary>
        /// Sets the static flag as well as hooking output, because Log is static and checks send
        /// before it serializes.
        /// </summary>
        protected override void Subscribe()
        {
            send = true;
            NetworkManager.getOutputData += GetOutputData;
        }

        protected override void Unsubscribe()
        {
            // Clearing send stops new messages from being queued. Messages already in the queue
            // stay there.
            send = false;
            NetworkManager.getOutputData -= GetOutputData;
        }


        /// <summary>Add output data.</summary>
        /// <param name="data">The NetMQ message.</param>
        private void GetOutputData(ref NetMQMessage data)
        {
            // Drains every queued message into this frame's output, the oldest first.
            while (!messages.IsEmpty)
            {
                // TryDequeue can fail if another thread empties the queue between the IsEmpty
                // check and the dequeue, so a failed dequeue is skipped.
                if (messages.TryDequeue(out FlatBufferBuilder builder))
                    data.Append(builder.SizedByteArray());
            }
        }

        /// <summary>Serialize a log message.</summary>
        /// <param name="message">The log message.</param>
        /// <param name="logType">The log type.</param>
        /// <param name="objectType">The type of Unity object that the message is about.</param>
        private static void Serialize(string message, MessageType logType, Type objectType)
        {
            // Each message gets its own builder so that each one becomes its own message frame.
            var messageFBuilder = new FlatBufferBuilder(1);
            StringOffset objectTypeOffset = messageFBuilder.CreateString(objectType.ToString());
            StringOffset messageOffset = messageFBuilder.CreateString(message);
            LogMessage.FinishLogMessageBuffer(messageFBuilder, LogMessage.CreateLogMessage(messageFBuilder, logType, objectTypeOffset, messageOffset));
            messages.Enqueue(messageFBuilder);
        }

        /// <summary>Send a log message.</summary>
        /// <param name="message">The log message.</param>
        /// <param name="logType">The log type.</param>
        /// <param name="objectType">The type of Unity object that the message is about.</param>
        private static void Log(string message, MessageType logType, Type objectType)
        {
            // The Unity console shows the object type appended to the text. The serialized copy
            // keeps the message and the type as separate fields.
            string m = message + " [" + objectType + "]";
            if (logType == MessageType.error) Debug.LogError(m);
            else if (logType == MessageType.warning) Debug.LogWarning(m);
            else if (logType == MessageType.message) Debug.Log(m);
            else throw new Exception("Log type not defined: " + logType);

            // Messages are logged to the console even when nobody has subscribed. They are only
            // queued for sending while subscribed.
            if (send)
                Serialize(message, logType, objectType);
        }

        /// <summary>Send a log message.</summary>
        /// <param name="message">The log message.</param>
        /// <param name="objectType">The type of Unity object that the message is about.</param>
        public static void Log(string message, Type objectType)
        {
            Log(message, MessageType.message, objectType);
        }

        /// <summary>Send a warning.</summary>
        /// <param name="message">The warning message.</param>
        /// <param name="objectType">The type of Unity object that the message is about.</param>
        public static void LogWarning(string message, Type objectType)
        {
            Log(message, MessageType.warning, objectType);
        }

        /// <summary>Send an error.</summary>
        /// <param name="message">The error message.</param>
        /// <param name="objectType">The type of Unity object that the message is about.</param>
        public static void LogError(string message, Type objectType)
        {
            Log(message, MessageType.error, objectType);
        }
    }
}
