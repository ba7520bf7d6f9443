// Stands in for the engine: XR devices and XR management, with one loader: a headset that is present but idle; no controller is connected until a test connects one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public interface ISubsystem
    {
        bool running { get; }
        void Start();
        void Stop();
        void Destroy();
    }

    public static class SubsystemManager
    {
        /// <summary>Stand-in: the subsystems there are; none until a test or an XR loader adds one.</summary>
        public static readonly List<ISubsystem> instances = new List<ISubsystem>();

        public static void GetInstances<T>(List<T> subsystems) where T : ISubsystem
        {
            subsystems.Clear();
            subsystems.AddRange(instances.OfType<T>());
        }
    }
}

namespace UnityEngine.XR
{
    public enum XRNode { LeftHand = 4, RightHand = 5 }

    [Flags]
    public enum TrackingOriginModeFlags { Unknown = 0, Device = 1, Floor = 2, TrackingReference = 4, Unbounded = 8 }

    public struct InputFeatureUsage<T>
    {
        public InputFeatureUsage(string usageName) => name = usageName;
        public string name { get; }
    }

    public static class CommonUsages
    {
        public static readonly InputFeatureUsage<bool> primaryButton = new InputFeatureUsage<bool>("PrimaryButton");
        public static readonly InputFeatureUsage<bool> secondaryButton = new InputFeatureUsage<bool>("SecondaryButton");
        public static readonly InputFeatureUsage<bool> gripButton = new InputFeatureUsage<bool>("GripButton");
        public static readonly InputFeatureUsage<bool> triggerButton = new InputFeatureUsage<bool>("TriggerButton");
        public static readonly InputFeatureUsage<bool> menuButton = new InputFeatureUsage<bool>("MenuButton");
        public static readonly InputFeatureUsage<bool> primary2DAxisClick = new InputFeatureUsage<bool>("Primary2DAxisClick");
        public static readonly InputFeatureUsage<bool> secondary2DAxisClick = new InputFeatureUsage<bool>("Secondary2DAxisClick");
    }

    public struct InputDevice : IEquatable<InputDevice>
    {
        private readonly Dictionary<string, bool> buttons;

        /// <summary>Stand-in: a connected device, its buttons released.</summary>
        public InputDevice(string name)
        {
            this.name = name;
            buttons = new Dictionary<string, bool>();
        }

        public string name { get; }
        public bool isValid => buttons != null;

        public bool TryGetFeatureValue(InputFeatureUsage<bool> usage, out bool value)
        {
            value = false;
            return buttons != null && buttons.TryGetValue(usage.name, out value);
        }

        /// <summary>Stand-in: a test presses or releases a button.</summary>
        public void SetFeatureValue(InputFeatureUsage<bool> usage, bool value) => buttons[usage.name] = value;

        public bool Equals(InputDevice other) => buttons == other.buttons;
        public override bool Equals(object obj) => obj is InputDevice d && Equals(d);
        public override int GetHashCode() => buttons?.GetHashCode() ?? 0;
        public static bool operator ==(InputDevice a, InputDevice b) => a.Equals(b);
        public static bool operator !=(InputDevice a, InputDevice b) => !a.Equals(b);
    }

    public static class InputDevices
    {
        /// <summary>Stand-in: the device at each node; none until a test connects one.</summary>
        public static readonly Dictionary<XRNode, InputDevice> connected = new Dictionary<XRNode, InputDevice>();

        public static void GetDevicesAtXRNode(XRNode node, List<InputDevice> inputDevices)
        {
            inputDevices.Clear();
            if (connected.TryGetValue(node, out var device)) inputDevices.Add(device);
        }
    }

    public class XRInputSubsystem : ISubsystem
    {
        private TrackingOriginModeFlags origin = TrackingOriginModeFlags.Device;

        public bool running { get; private set; }
        public void Start() => running = true;
        public void Stop() => running = false;
        public void Destroy() => SubsystemManager.instances.Remove(this);
        public TrackingOriginModeFlags GetTrackingOriginMode() => origin;
        /// <summary>
        /// Any flags are accepted, even Unknown, and reported back by GetTrackingOriginMode; Unity
        /// returns false for a mode the device does not support.
        /// </summary>
        public bool TrySetTrackingOriginMode(TrackingOriginModeFlags origin)
        {
            this.origin = origin;
            return true;
        }
        public bool TryRecenter() => running;
    }

    public static class XRDevice
    {
        /// <summary>0 with no headset; the headset's loader sets it.</summary>
        public static float refreshRate { get; set; }
    }

    public static class XRSettings
    {
        public static float eyeTextureResolutionScale { get; set; } = 1f;
    }
}

namespace UnityEngine.XR.Management
{
    public class XRGeneralSettings : ScriptableObject
    {
        private static XRGeneralSettings instance;

        public static XRGeneralSettings Instance
        {
            get
            {
                // The settings are made on first use, so Instance is never null in this stub; in
                // Unity it is null when the build has no XR settings.
                if (instance == null)
                {
                    instance = CreateInstance<XRGeneralSettings>();
                    instance.Manager = CreateInstance<XRManagerSettings>();
                }
                return instance;
            }
        }

        public XRManagerSettings Manager { get; set; }
    }

    public sealed class XRManagerSettings : ScriptableObject
    {
        /// <summary>Stand-in: the loaders to try, in order; the idle headset's.</summary>
        public List<XRLoader> loaders { get; } = new List<XRLoader> { CreateInstance<XRHeadsetLoader>() };
        public XRLoader activeLoader { get; private set; }

        public IEnumerator InitializeLoader()
        {
            if (activeLoader != null) yield break;
            activeLoader = loaders.FirstOrDefault(l => l.Initialize());
        }

        public void StartSubsystems() => activeLoader?.Start();
        public void StopSubsystems() => activeLoader?.Stop();

        public void DeinitializeLoader()
        {
            activeLoader?.Deinitialize();
            activeLoader = null;
        }
    }

    public abstract class XRLoader : ScriptableObject
    {
        public virtual bool Initialize() => true;
        public virtual bool Start() => true;
        public virtual bool Stop() => true;
        public virtual bool Deinitialize() => true;
    }

    /// <summary>Stand-in: a headset that is present and idle, with its input subsystem.</summary>
    public sealed class XRHeadsetLoader : XRLoader
    {
        private readonly XRInputSubsystem input = new XRInputSubsystem();

        public override bool Initialize()
        {
            SubsystemManager.instances.Add(input);
            // A fixed 90 Hz, where Unity reports the connected headset's own rate.
            XRDevice.refreshRate = 90f;
            return true;
        }

        public override bool Start()
        {
            input.Start();
            return true;
        }

        public override bool Stop()
        {
            input.Stop();
            return true;
        }

        public override bool Deinitialize()
        {
            input.Destroy();
            XRDevice.refreshRate = 0f;
            return true;
        }
    }
}

// An empty namespace does not reach other assemblies; a type in it does.
namespace UnityEngine.SubsystemsImplementation
{
    internal static class NamespaceMarker { }
}
