// Stands in for the engine: materials, shaders and property blocks, their values kept in dictionaries.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly List<Shader> found = new List<Shader>();

        /// <summary>
        /// Any name gives a shader here, made on first request and reused after; Unity returns null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            var shader = found.Find(s => s && s.name == name);
            if (shader == null) found.Add(shader = new Shader { name = name });
            return shader;
        }
    }

    public class Material : Object
    {
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        internal Object owner;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            CopyFrom(source);
            name = source.name;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public Color color { get => colors.TryGetValue("_Color", out var c) ? c : Color.white; set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0f;
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
        /// <summary>
        /// True here only for properties set on this material; Unity checks the properties the
        /// shader declares, set or not.
        /// </summary>
        public bool HasProperty(string name) => floats.ContainsKey(name) || colors.ContainsKey(name) || textures.ContainsKey(name);

        private void CopyFrom(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            mainTextureScale = source.mainTextureScale;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        internal override Object CloneObject()
        {
            var copy = (Material)base.CloneObject();
            copy.CopyFrom(this);
            copy.owner = null;
            return copy;
        }
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
        public void Clear() => colors.Clear();
    }
}
