// Stands in for the engine: asset bundles, in this stand-in's own form, since the engine's bundle format can't be read here.
// A bundle's bytes are UTF-8 JSON:
//   {"assets": [ASSET, ...], "scenes": [{"name": "room", "path": "Assets/room.unity", "roots": [NODE, ...]}, ...]}
//   ASSET: {"name": "chair", "type": "GameObject", "root": NODE}
//        | {"name": "cotton", "type": "Material", "shader": "Standard", "color": {"r":1,"g":1,"b":1,"a":1}, "floats": {"_Glossiness": 0.5}, "renderQueue": 2000}
//        | {"name": "walk", "type": "AnimationClip", "length": 1.0, "frameRate": 30, "isLooping": true}
//        | {"name": "...", "type": "<another Object type>", "<member>": value, ...}
//   NODE: {"name": "...", "tag": "Untagged", "layer": 0, "active": true, "position": {"x":0,"y":0,"z":0},
//          "rotation": {"x":0,"y":0,"z":0,"w":1} or Euler degrees {"x":0,"y":90,"z":0}, "scale": {"x":1,"y":1,"z":1},
//          "components": [{"type": "UnityEngine.BoxCollider", "fields": {"size": {"x":1,"y":1,"z":1}}}, ...], "children": [NODE, ...]}
// Position, rotation and scale are local. A type is its full name (or a UnityEngine name without "UnityEngine."), found in the
// loaded assemblies. Each entry of "fields" (and each extra key of an ASSET) sets the field or property of that name, converted
// by Newtonsoft.Json to the member's type: vectors {"x":..}, colours {"r":..} ("a" defaults to 1). A member of an engine Object
// type takes a name: an asset of this bundle, else a GameObject of the same tree or scene (or its component of that type).
// A Mesh member may be given inline: "mesh": {"vertices": [{"x":..,"y":..,"z":..}, ...], "triangles": [0, 1, 2, ...]}.
// GameObject assets are templates outside any scene that Instantiate copies; a scene's roots are built when it is loaded.
// Bytes that are not such JSON give null, as a corrupt bundle does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        private readonly List<Object> assets = new List<Object>();
        private readonly List<JObject> scenes = new List<JObject>();

        private AssetBundle() { }

        public static AssetBundle LoadFromFile(string path)
        {
            try { return LoadFromMemory(File.ReadAllBytes(path)); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException) { return null; }
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            var bundle = new AssetBundle();
            try
            {
                var json = JObject.Parse(Encoding.UTF8.GetString(binary));
                var entries = (json["assets"] as JArray ?? new JArray()).Cast<JObject>().ToList();
                bundle.scenes.AddRange((json["scenes"] as JArray ?? new JArray()).Cast<JObject>());
                // Other assets first, so that the GameObjects' members can name them.
                foreach (var a in entries.Where(a => FindType((string)a["type"]) != typeof(GameObject))) bundle.assets.Add(bundle.BuildAsset(a));
                foreach (var a in entries.Where(a => FindType((string)a["type"]) == typeof(GameObject)))
                {
                    var node = a["root"] as JObject ?? new JObject();
                    node["name"] = a["name"] ?? node["name"];
                    bundle.assets.Add(bundle.BuildTrees(new[] { node })[0]);
                }
            }
            catch (Exception e) when (e is JsonException || e is InvalidCastException || e is ArgumentException || e is FormatException)
            {
                return null;
            }
            loaded.Add(bundle);
            return bundle;
        }

        public string[] GetAllScenePaths() => scenes.Select(ScenePath).ToArray();

        public AssetBundleRequest LoadAllAssetsAsync<T>() => new AssetBundleRequest(assets.Where(a => a is T).ToArray());

        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
            if (unloadAllLoadedObjects) foreach (var a in assets) DestroyImmediate(a);
            assets.Clear();
            DestroyImmediate(this);
        }

        internal static string ScenePath(JObject scene) => (string)scene["path"] ?? "Assets/" + (string)scene["name"] + ".unity";
        internal static string SceneName(JObject scene) => (string)scene["name"] ?? Path.GetFileNameWithoutExtension(ScenePath(scene));

        /// <summary>A scene of a loaded bundle, by name or path.</summary>
        internal static JObject FindScene(string nameOrPath, out AssetBundle bundle)
        {
            foreach (var b in loaded)
                foreach (var s in b.scenes)
                    if (SceneName(s) == nameOrPath || ScenePath(s) == nameOrPath)
                    {
                        bundle = b;
                        return s;
                    }
            bundle = null;
            return null;
        }

        /// <summary>Builds a scene's root trees, awake, in the scene of the given handle.</summary>
        internal List<GameObject> BuildScene(JObject scene, int handle)
        {
            var roots = BuildTrees((scene["roots"] as JArray ?? new JArray()).Cast<JObject>().ToArray());
            foreach (var root in roots)
            {
                root.sceneHandle = handle;
                foreach (var t in root.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject.isAsset = false;
                    GameObject.all.Add(t.gameObject);
                }
            }
            foreach (var root in roots) root.Activate();
            return roots;
        }

        private Object BuildAsset(JObject a)
        {
            var type = FindType((string)a["type"]) ?? throw new ArgumentException("Unknown asset type: " + a["type"]);
            Object obj = type == typeof(Material) ? new Material(Shader.Find((string)a["shader"] ?? "Standard"))
                : typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)NewInstance(type);
            obj.name = (string)a["name"] ?? "";
            var serializer = Serializer(new List<GameObject>());
            foreach (var p in a.Properties())
            {
                if (p.Name == "name" || p.Name == "type" || p.Name == "shader") continue;
                if (p.Name == "floats" && obj is Material m)
                    foreach (var f in ((JObject)p.Value).Properties()) m.SetFloat(f.Name, (float)f.Value);
                else SetMember(obj, p.Name, p.Value, serializer);
            }
            return obj;
        }

        /// <summary>Builds trees of template GameObjects: objects first, then components, then their members.</summary>
        private List<GameObject> BuildTrees(JObject[] nodes)
        {
            var made = new List<(GameObject go, JObject node)>();
            var roots = nodes.Select(n => CreateNode(n, null, made)).ToList();
            var members = new List<(Component c, JObject fields)>();
            foreach (var (go, node) in made)
            {
                var used = new HashSet<Component>();
                foreach (JObject entry in node["components"] as JArray ?? new JArray())
                {
                    var type = FindType((string)entry["type"]);
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        Debug.LogWarning("The component type " + entry["type"] + " of " + go.name + " is missing.");
                        continue;
                    }
                    // A component added already (the Transform, or a required one) takes the entry's members.
                    var c = go.components.FirstOrDefault(x => x.GetType() == type && !used.Contains(x)) ?? go.AddComponent(type);
                    used.Add(c);
                    if (entry["fields"] is JObject fields) members.Add((c, fields));
                }
            }
            var serializer = Serializer(roots);
            foreach (var (c, fields) in members)
                foreach (var p in fields.Properties()) SetMember(c, p.Name, p.Value, serializer);
            return roots;
        }

        private static GameObject CreateNode(JObject node, Transform parent, List<(GameObject, JObject)> made)
        {
            var go = new GameObject((string)node["name"] ?? "GameObject", true)
            {
                tag = (string)node["tag"] ?? "Untagged",
                layer = (int?)node["layer"] ?? 0,
                activeSelf = (bool?)node["active"] ?? true
            };
            var t = go.transform;
            if (parent != null) t.SetParentRaw(parent);
            if (node["position"] is JObject p) t.localPosition = p.ToObject<Vector3>();
            if (node["rotation"] is JObject r) t.localRotation = r["w"] != null ? r.ToObject<Quaternion>() : Quaternion.Euler(r.ToObject<Vector3>());
            if (node["scale"] is JObject s) t.localScale = s.ToObject<Vector3>();
            made.Add((go, node));
            foreach (JObject child in node["children"] as JArray ?? new JArray()) CreateNode(child, t, made);
            return go;
        }

        private static void SetMember(object target, string name, JToken value, JsonSerializer serializer)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                if (type.GetField(name, flags) is FieldInfo f)
                {
                    f.SetValue(target, value.ToObject(f.FieldType, serializer));
                    return;
                }
                if (type.GetProperty(name, flags) is PropertyInfo p && p.CanWrite)
                {
                    p.SetValue(target, value.ToObject(p.PropertyType, serializer));
                    return;
                }
            }
            Debug.LogWarning(target.GetType().FullName + " has no member " + name + ".");
        }

        private JsonSerializer Serializer(List<GameObject> roots)
        {
            var serializer = new JsonSerializer { ContractResolver = new SerializedFields() };
            serializer.Converters.Add(new ReferenceConverter(this, roots));
            return serializer;
        }

        /// <summary>Reads private [SerializeField] fields of nested classes too, as the engine's serializer does.</summary>
        private sealed class SerializedFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var members = base.GetSerializableMembers(type);
                members.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.IsDefined(typeof(SerializeField)) && !members.Contains(f)));
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (member is FieldInfo f && f.IsDefined(typeof(SerializeField))) property.Writable = true;
                return property;
            }
        }

        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            foreach (var n in new[] { name, "UnityEngine." + name })
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                    if (assembly.GetType(n) is Type t) return t;
            return null;
        }

        /// <summary>Reads engine Objects by name, inline meshes, and colours whose alpha is left out.</summary>
        private sealed class ReferenceConverter : JsonConverter
        {
            private readonly AssetBundle bundle;
            private readonly List<GameObject> roots;

            public ReferenceConverter(AssetBundle bundle, List<GameObject> roots)
            {
                this.bundle = bundle;
                this.roots = roots;
            }

            public override bool CanWrite => false;
            public override bool CanConvert(Type type) => typeof(Object).IsAssignableFrom(type) || type == typeof(Color);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

            public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                if (type == typeof(Color))
                {
                    var c = token.ToObject<Color>();
                    if (token["a"] == null) c.a = 1f;
                    return c;
                }
                if (token is JObject o && type == typeof(Mesh))
                {
                    var mesh = new Mesh { name = (string)o["name"] ?? "mesh", vertices = o["vertices"]?.ToObject<Vector3[]>() };
                    mesh.triangles = o["triangles"]?.ToObject<int[]>();
                    mesh.RecalculateNormals();
                    return mesh;
                }
                if (token.Type != JTokenType.String) return null;
                string name = (string)token;
                var found = bundle.assets.FirstOrDefault(a => a.name == name && type.IsInstanceOfType(a));
                if (found != null) return found;
                var go = roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).FirstOrDefault(t => t.gameObject.name == name)?.gameObject;
                found = go == null ? null : type.IsInstanceOfType(go) ? go : go.GetComponent(type);
                if (found == null) Debug.LogWarning("The bundle has no " + type.Name + " named " + name + ".");
                return found;
            }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class AssetBundleRequest : ResourceRequest
    {
        internal AssetBundleRequest(Object[] assets)
        {
            allAssets = assets;
            asset = assets.FirstOrDefault();
            Complete();
        }

        public Object[] allAssets { get; }
    }
}
