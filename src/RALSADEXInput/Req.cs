using System;
using NetMQ;
using NetMQ.Sockets;

namespace RALSADEXInput
{
    /// <summary>
    /// The request socket to the controller. A request with no answer within Timeout is sent again
    /// on a new socket, up to MaxRetries times.
    /// </summary>
    public static class Req
    {
        public static TimeSpan Timeout = TimeSpan.FromMilliseconds(1000);
        public static int MaxRetries = 100;

        private static string address;
        private static RequestSocket socket;

        public static void Connect(string address)
        {
            Req.address = address;
            socket = NewSocket();
        }

        private static RequestSocket NewSocket()
        {
            var s = new RequestSocket();
            s.Options.Linger = TimeSpan.Zero;
            s.Connect(address);
            return s;
        }

        /// <summary>
        /// Send the message and return the answer, or null if no answer came.
        /// </summary>
        public static string Request(NetMQMessage message)
        {
            for (int i = 0; i <= MaxRetries; i++)
            {
                if (i > 0)
                {
                    socket.Dispose();
                    socket = NewSocket();
                }
                socket.SendMultipartMessage(message);
                if (socket.TryReceiveFrameString(Timeout, out string answer))
                    return answer;
            }
            return null;
        }

        public static void Close()
        {
            socket?.Dispose();
            socket = null;
        }
    }
}
