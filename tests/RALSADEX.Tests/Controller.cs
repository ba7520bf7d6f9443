using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Google.FlatBuffers;
using NetMQ;
using NetMQ.Sockets;

namespace RALSADEX.Tests
{
    /// <summary>
    /// Acts as the controller: binds a reply socket on a loopback port, starts the player, sends
    /// JSON commands and reads the output frames.
    /// </summary>
    public sealed class Controller : IDisposable
    {
        private readonly ResponseSocket socket = new ResponseSocket();
        public readonly Process Player;
        public readonly StringBuilder Log = new StringBuilder();

        public Controller()
        {
            int port = socket.BindRandomPort("tcp://127.0.0.1");
            var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Player.dll")}\" -address=127.0.0.1 -port={port}")
            {
                RedirectStandardError = true,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            Player = Process.Start(start);
            Player.ErrorDataReceived += (s, e) => { lock (Log) Log.AppendLine(e.Data); };
            Player.BeginErrorReadLine();
            Player.BeginOutputReadLine();
            Receive();
        }

        /// <summary>
        /// Send a list of commands and return the output frames, without the frame number. An
        /// output with the frame number of the last one was sent again by the player on a new
        /// socket, after its timeout, and the commands that answered it were lost: send them again.
        /// </summary>
        public List<byte[]> Send(string json)
        {
            int before = Frame;
            List<byte[]> frames;
            do
            {
                socket.SendFrame("[" + json + "]");
                frames = Receive();
            }
            while (Frame == before);
            return frames;
        }

        /// <summary>Send a list of commands after which the player ends.</summary>
        public void Post(string json)
        {
            var message = new NetMQMessage();
            do
                socket.SendFrame("[" + json + "]");
            while (socket.TryReceiveMultipartMessage(TimeSpan.FromSeconds(3), ref message));
        }

        /// <summary>The frame number of the last output.</summary>
        public int Frame { get; private set; }

        private List<byte[]> Receive()
        {
            var message = new NetMQMessage();
            if (!socket.TryReceiveMultipartMessage(TimeSpan.FromSeconds(60), ref message))
                throw new TimeoutException("No output from the player. " + Log);
            var frames = message.Select(f => f.ToByteArray()).ToList();
            Frame = BitConverter.ToInt32(frames[frames.Count - 1], 0);
            frames.RemoveAt(frames.Count - 1);
            return frames;
        }

        public bool Exited(out int exitCode)
        {
            bool exited = Player.WaitForExit(30000);
            exitCode = exited ? Player.ExitCode : -1;
            return exited;
        }

        public static string Id(byte[] frame) => Encoding.ASCII.GetString(frame, 4, 4);

        public static List<byte[]> Of(List<byte[]> frames, string id) => frames.Where(f => Id(f) == id).ToList();

        /// <summary>The root table of a FlatBuffer.</summary>
        public static Table Root(byte[] frame)
        {
            var bb = new ByteBuffer(frame);
            return new Table(bb.GetInt(0), bb);
        }

        public static int Offset(Table t, int slot) => t.__offset(4 + 2 * slot);
        public static int Int(Table t, int slot) => Offset(t, slot) == 0 ? 0 : t.bb.GetInt(t.bb_pos + Offset(t, slot));
        public static float Float(Table t, int slot) => Offset(t, slot) == 0 ? 0 : t.bb.GetFloat(t.bb_pos + Offset(t, slot));
        public static byte Byte(Table t, int slot) => Offset(t, slot) == 0 ? (byte)0 : t.bb.Get(t.bb_pos + Offset(t, slot));
        public static string String(Table t, int slot) => Offset(t, slot) == 0 ? null : t.__string(t.bb_pos + Offset(t, slot));
        public static int Length(Table t, int slot) => Offset(t, slot) == 0 ? 0 : t.__vector_len(Offset(t, slot));

        public static float[] Floats(Table t, int slot)
        {
            int o = Offset(t, slot), start = t.__vector(o);
            return Enumerable.Range(0, Length(t, slot)).Select(i => t.bb.GetFloat(start + 4 * i)).ToArray();
        }

        public static int[] Ints(Table t, int slot)
        {
            int o = Offset(t, slot), start = t.__vector(o);
            return Enumerable.Range(0, Length(t, slot)).Select(i => t.bb.GetInt(start + 4 * i)).ToArray();
        }

        /// <summary>A vector of bytes.</summary>
        public static byte[] Bytes(Table t, int slot)
        {
            int start = t.__vector(Offset(t, slot));
            return Enumerable.Range(0, Length(t, slot)).Select(i => t.bb.Get(start + i)).ToArray();
        }

        /// <summary>A vector of tables.</summary>
        public static List<Table> Tables(Table t, int slot)
        {
            int start = t.__vector(Offset(t, slot));
            return Enumerable.Range(0, Length(t, slot)).Select(i => new Table(t.__indirect(start + 4 * i), t.bb)).ToList();
        }

        /// <summary>A struct of n floats, such as a Vector3, in a table.</summary>
        public static float[] Vec(Table t, int slot, int n = 3) => Enumerable.Range(0, n).Select(i => t.bb.GetFloat(t.bb_pos + Offset(t, slot) + 4 * i)).ToArray();

        /// <summary>The texts of the log messages among the frames.</summary>
        public static List<string> Texts(List<byte[]> frames) => Of(frames, "logm").ConvertAll(f => String(Root(f), 2));

        /// <summary>The path of a test bundle, which serves as its URL.</summary>
        public static string Bundle(string name) => Path.Combine(AppContext.BaseDirectory, "Bundles", name + ".json");

        /// <summary>An add_object command for a test bundle.</summary>
        public static string AddObject(string name, int id, float x, float y, float z) =>
            $"{{\"$type\":\"add_object\",\"name\":\"{name}\",\"url\":\"{Bundle(name)}\",\"id\":{id},\"position\":{{\"x\":{x},\"y\":{y},\"z\":{z}}}}}";

        public void Dispose()
        {
            if (!Player.HasExited)
            {
                Player.Kill(true);
                Player.WaitForExit(10000);
            }
            socket.Dispose();
        }
    }
}
