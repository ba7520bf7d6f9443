// Stands in for the engine: lights, reflection probes and the global render and quality settings, which only hold their values.
using System.Linq;

namespace UnityEngine
{
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3, Disc = 4 }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float shadowStrength { get; set; } = 1f;
        public float shadowBias { get; set; } = 0.05f;
        public float shadowNormalBias { get; set; } = 0.4f;
        public float shadowNearPlane { get; set; } = 0.2f;
    }

    public static class RenderSettings
    {
        private static Light sunLight;

        public static float ambientIntensity { get; set; } = 1f;
        public static Material skybox { get; set; }

        // Without a set sun, the brightest directional light.
        public static Light sun
        {
            get => sunLight ? sunLight : Object.FindObjectsOfType<Light>().Where(l => l.type == LightType.Directional)
                .OrderByDescending(l => l.intensity).FirstOrDefault();
            set => sunLight = value;
        }
    }

    public static class QualitySettings
    {
        private static int level = 5;

        /// <summary>
        /// Any value is stored here; Unity accepts 0, 2, 4 or 8 for this setting.
        /// </summary>
        public static int antiAliasing { get; set; }
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
    }

    public static class DynamicGI
    {
        /// <summary>
        /// Empty here; in Unity this updates the environment lighting from the current skybox and
        /// settings.
        /// </summary>
        public static void UpdateEnvironment() { }
    }

    public class ReflectionProbe : Behaviour
    {
        public Rendering.ReflectionProbeMode mode { get; set; }
        public Rendering.ReflectionProbeRefreshMode refreshMode { get; set; }
        public Rendering.ReflectionProbeTimeSlicingMode timeSlicingMode { get; set; }
        public Vector3 size { get; set; } = new Vector3(10f, 10f, 10f);
    }
}

namespace UnityEngine.Rendering
{
    public enum ReflectionProbeMode { Baked = 0, Realtime = 1, Custom = 2 }
    public enum ReflectionProbeRefreshMode { OnAwake = 0, EveryFrame = 1, ViaScripting = 2 }
    public enum ReflectionProbeTimeSlicingMode { AllFacesAtOnce = 0, IndividualFaces = 1, NoTimeSlicing = 2 }
}

// An empty namespace does not reach other assemblies; a type in it does.
namespace UnityEngine.Experimental.Rendering
{
    internal static class NamespaceMarker { }
}
