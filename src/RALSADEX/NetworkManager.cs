using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using NetMQ;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using RALSADEXInput;
using UnityEngine;

/// <summary>
/// The frame loop. Each frame sends the output data to the controller, receives a JSON list of
/// commands, runs them in order, and simulates physics. The last frame of each output message is
/// the frame number (int32).
/// </summary>
public class NetworkManager : MonoBehaviour
{
    public delegate void OutputDataHandler(ref NetMQMessage data);

    /// <summary>Subscribers append their output data to the message.</summary>
    public static event OutputDataHandler getOutputData;
    /// <summary>Invoked when a message from the controller has been handled: its commands have run and physics has
    /// stepped, so what listeners record from the step lasts through the next message's commands.</summary>
    public static event Action onGotData;
    /// <summary>Invoked after each physics step of the frame loop.</summary>
    public static event Action onSimulatePhysics;
    /// <summary>The seconds between the last two messages from the controller.</summary>
    public static double dt;

    private static int frame;
    private static bool quit;
    private static readonly Stopwatch stopwatch = new Stopwatch();

    private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
    {
        TypeNameHandling = TypeNameHandling.Auto,
        MetadataPropertyHandling = MetadataPropertyHandling.ReadAhead,
        SerializationBinder = new CommandBinder(),
        Converters = { new StringEnumConverter() }
    });

    /// <summary>
    /// Command types by the snake_case form of their class name, e.g. add_object for AddObject;
    /// the project's other classes likewise, for fields of an abstract type (e.g. disk_emitter).
    /// </summary>
    private class CommandBinder : DefaultSerializationBinder
    {
        private readonly ILookup<string, Type> types = typeof(Command).Assembly.GetTypes()
            .Where(t => t.IsClass && !t.IsAbstract).OrderBy(t => !t.IsSubclassOf(typeof(Command)))
            .ToLookup(t => string.Concat(t.Name.Select((c, i) => i > 0 && char.IsUpper(c) ? "_" + char.ToLower(c) : char.ToLower(c).ToString())));

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = types[typeName].FirstOrDefault();
            if (type == null)
                throw new JsonSerializationException("Unknown command: " + typeName);
            return type;
        }
    }

    private void Start()
    {
        string[] args = Environment.GetCommandLineArgs();
        string address = Arg(args, "-address=", "127.0.0.1");
        string port = Arg(args, "-port=", "1071");
        Req.Connect("tcp://" + address + ":" + port);
        StartCoroutine(Loop());
    }

    private static string Arg(string[] args, string prefix, string defaultValue)
    {
        string arg = args.FirstOrDefault(a => a.StartsWith(prefix));
        return arg == null ? defaultValue : arg.Substring(prefix.Length);
    }

    private IEnumerator Loop()
    {
        while (!quit)
        {
            // The output is sent at the end of the frame, after every Start, Update and render.
            yield return new WaitForEndOfFrame();
            NetMQMessage output = new NetMQMessage();
            // An output that throws is logged as an error; the others are still sent.
            if (getOutputData != null)
                foreach (OutputDataHandler handler in getOutputData.GetInvocationList())
                {
                    try
                    {
                        handler(ref output);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogException(e);
                    }
                }
            output.Append(BitConverter.GetBytes(frame));
            string json = Req.Request(output);
            if (json == null)
            {
                UnityEngine.Debug.LogError("No answer from the controller.");
                Quit(false);
                yield break;
            }
            dt = stopwatch.Elapsed.TotalSeconds;
            stopwatch.Restart();
            foreach (JToken token in Parse(json))
            {
                Command command;
                try
                {
                    command = token.ToObject<Command>(serializer);
                    command.Do();
                }
                catch (Exception e)
                {
                    if (e is JsonException)
                        SendLogMessages.LogError(e.Message, typeof(NetworkManager));
                    else
                        UnityEngine.Debug.LogException(e);
                    continue;
                }
                while (!command.IsDone() && !quit)
                    yield return null;
                if (quit)
                    yield break;
            }
            if (GlobalBooleanCommand<SimulatePhysics>.Instance.value)
            {
                Physics.Simulate(Time.fixedDeltaTime);
                onSimulatePhysics?.Invoke();
            }
            onGotData?.Invoke();
            IncrementFrame();
        }
    }

    private static JArray Parse(string json)
    {
        try
        {
            return JArray.Parse(json);
        }
        catch (JsonException e)
        {
            SendLogMessages.LogError("Couldn't read the commands: " + e.Message, typeof(NetworkManager));
            return new JArray();
        }
    }

    public static void IncrementFrame()
    {
        frame++;
    }

    /// <summary>
    /// Close the socket and end the program after this frame. An explicit quit exits with 0, a
    /// quit on an error with 1.
    /// </summary>
    public static void Quit(bool explicitQuit)
    {
        quit = true;
        Req.Close();
        Application.Quit(explicitQuit ? 0 : 1);
    }

    /// <summary>
    /// End the program now.
    /// </summary>
    public static void ForceQuit()
    {
        Req.Close();
        Environment.Exit(1);
    }
}
