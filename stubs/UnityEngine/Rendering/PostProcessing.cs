// Stands in for the post-processing package: a profile holds effect settings and their values; nothing is applied to images.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering.PostProcessing
{
    [Serializable]
    public class ParameterOverride<T>
    {
        public bool overrideState;
        public T value;

        public static implicit operator T(ParameterOverride<T> prop) => prop.value;
    }

    [Serializable]
    public sealed class FloatParameter : ParameterOverride<float> { }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
    }

    public sealed class AmbientOcclusion : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter();
        public FloatParameter thicknessModifier = new FloatParameter { value = 1f };
    }

    public sealed class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter contrast = new FloatParameter();
        public FloatParameter postExposure = new FloatParameter();
        public FloatParameter saturation = new FloatParameter();
    }

    public sealed class DepthOfField : PostProcessEffectSettings
    {
        public FloatParameter aperture = new FloatParameter { value = 5.6f };
        public FloatParameter focusDistance = new FloatParameter { value = 10f };
    }

    public sealed class ScreenSpaceReflections : PostProcessEffectSettings { }

    public sealed class Vignette : PostProcessEffectSettings { }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public T AddSettings<T>() where T : PostProcessEffectSettings
        {
            // A second call adds a second copy here; the package's AddSettings throws when the
            // profile already holds that effect type.
            var effect = (T)Activator.CreateInstance(typeof(T));
            effect.name = typeof(T).Name;
            settings.Add(effect);
            return effect;
        }

        public T GetSetting<T>() where T : PostProcessEffectSettings => settings.OfType<T>().FirstOrDefault();

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings => (outSetting = GetSetting<T>()) != null;
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        /// <summary>
        /// A plain value here; in the package, reading profile gives the volume its own copy of the
        /// shared profile.
        /// </summary>
        public PostProcessProfile profile { get; set; }
    }
}
