// Stands in for the engine: animation clips, the animator and playable graphs; a graph keeps its playables, and Evaluate advances their time and applies the clips' root motion.
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine
{
    public class Motion : Object { }

    public sealed class AnimationClip : Motion
    {
        public float frameRate { get; set; } = 60f;
        public float length { get; internal set; }
        public bool isLooping { get; internal set; }
        // The root's motion per second in its own space; the stand-in's clips carry no other curves.
        public Vector3 averageSpeed { get; internal set; }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
    }
}

namespace UnityEngine.Playables
{
    public enum DirectorUpdateMode { DSPClock = 0, GameTime = 1, UnscaledGameTime = 2, Manual = 3 }

    public interface IPlayable { PlayableHandle GetHandle(); }
    public interface IPlayableOutput { PlayableOutputHandle GetHandle(); }

    internal sealed class GraphData
    {
        internal bool destroyed;
        internal DirectorUpdateMode mode = DirectorUpdateMode.GameTime;
        internal readonly List<OutputData> outputs = new List<OutputData>();
    }

    internal sealed class PlayableNode
    {
        internal GraphData graph;
        internal PlayableNode[] inputs;
        internal float[] weights;
        internal double time, speed = 1;
        internal object content;
        internal bool applyFootIK;

        internal static PlayableHandle Create(PlayableGraph graph, int inputCount, object content)
        {
            graph.Check();
            return new PlayableHandle { node = new PlayableNode { graph = graph.data, inputs = new PlayableNode[inputCount], weights = new float[inputCount], content = content } };
        }

        // Advances the time and returns the root motion of the clips below, weighted by the mixers.
        internal Vector3 Advance(double dt)
        {
            time += dt * speed;
            // A controller's content adds no motion and its states are never run, where the
            // engine's controller playable plays the clips of its state machine.
            var motion = content is AnimationClip clip ? clip.averageSpeed * (float)(dt * speed) : Vector3.zero;
            for (int i = 0; i < inputs.Length; i++)
                if (inputs[i] != null) motion += inputs[i].Advance(dt * speed) * weights[i];
            return motion;
        }
    }

    internal sealed class OutputData
    {
        internal string name;
        internal PlayableNode source;
        internal object target;
    }

    public struct PlayableHandle
    {
        internal PlayableNode node;

        internal PlayableNode Node => node != null && !node.graph.destroyed ? node : throw new ArgumentException("The Playable is invalid. It has either been Destroyed or was never created.");
    }

    public struct PlayableOutputHandle
    {
        internal OutputData output;
    }

    public struct PlayableGraph
    {
        internal GraphData data;

        public static PlayableGraph Create() => new PlayableGraph { data = new GraphData() };
        public bool IsValid() => data != null && !data.destroyed;

        public void Destroy()
        {
            Check();
            data.destroyed = true;
        }

        public void SetTimeUpdateMode(DirectorUpdateMode value)
        {
            Check();
            // The mode is stored but nothing reads it, so the graph advances only when Evaluate is
            // called, where the engine advances a playing graph by itself in every mode but
            // Manual.
            data.mode = value;
        }

        public bool Connect<U, V>(U source, int sourceOutputPort, V destination, int destinationInputPort) where U : struct, IPlayable where V : struct, IPlayable
        {
            var dst = destination.GetHandle().Node;
            if (destinationInputPort < 0 || destinationInputPort >= dst.inputs.Length) return false;
            dst.inputs[destinationInputPort] = source.GetHandle().Node;
            return true;
        }

        /// <summary>Advances every playable that an output plays by deltaTime times the speeds along the way, and moves a root-motion animator's root.</summary>
        public void Evaluate(float deltaTime)
        {
            Check();
            foreach (var output in data.outputs)
            {
                var motion = output.source?.Advance(deltaTime) ?? Vector3.zero;
                if (output.target is Animator a && a && a.applyRootMotion) a.transform.position += a.transform.TransformDirection(motion);
            }
        }

        internal void Check()
        {
            if (!IsValid()) throw new ArgumentException("The PlayableGraph is invalid. It has either been Destroyed or was never created.");
        }
    }

    public static class PlayableExtensions
    {
        public static void SetInputWeight<U>(this U playable, int inputIndex, float weight) where U : struct, IPlayable => playable.GetHandle().Node.weights[inputIndex] = weight;
        public static void SetSpeed<U>(this U playable, double value) where U : struct, IPlayable => playable.GetHandle().Node.speed = value;
    }

    public static class PlayableOutputExtensions
    {
        public static void SetSourcePlayable<U, V>(this U output, V value) where U : struct, IPlayableOutput where V : struct, IPlayable =>
            output.GetHandle().output.source = value.GetHandle().Node;
    }
}

namespace UnityEngine.Animations
{
    public struct AnimationClipPlayable : IPlayable
    {
        private PlayableHandle handle;

        public static AnimationClipPlayable Create(PlayableGraph graph, AnimationClip clip) => new AnimationClipPlayable { handle = PlayableNode.Create(graph, 0, clip) };
        public PlayableHandle GetHandle() => handle;
        /// <summary>
        /// The flag is kept but nothing reads it, so foot IK never changes the result, where the
        /// engine adjusts a humanoid's feet.
        /// </summary>
        public void SetApplyFootIK(bool value) => handle.Node.applyFootIK = value;
    }

    public struct AnimationMixerPlayable : IPlayable
    {
        private PlayableHandle handle;

        public static AnimationMixerPlayable Create(PlayableGraph graph, int inputCount = 0) => new AnimationMixerPlayable { handle = PlayableNode.Create(graph, inputCount, null) };
        public PlayableHandle GetHandle() => handle;
    }

    public struct AnimatorControllerPlayable : IPlayable
    {
        private PlayableHandle handle;

        public static AnimatorControllerPlayable Create(PlayableGraph graph, RuntimeAnimatorController controller) => new AnimatorControllerPlayable { handle = PlayableNode.Create(graph, 0, controller) };
        public PlayableHandle GetHandle() => handle;
    }

    public struct AnimationPlayableOutput : IPlayableOutput
    {
        private PlayableOutputHandle handle;

        public static AnimationPlayableOutput Create(PlayableGraph graph, string name, Animator target)
        {
            graph.Check();
            var output = new OutputData { name = name, target = target };
            graph.data.outputs.Add(output);
            return new AnimationPlayableOutput { handle = new PlayableOutputHandle { output = output } };
        }

        public PlayableOutputHandle GetHandle() => handle;
    }
}
