// Stands in for the engine: Resources (Load reads Resources/<path>.json beside the player, in the asset bundle form, else gives a blank placeholder named after its path), and ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object => (T)Placeholder(typeof(T), path);
        public static Object GetBuiltinResource(Type type, string path) => Placeholder(type, path);

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        /// <summary>The same asset for the same path and type: the first of its type in the path's file, else a blank GameObject template, material, texture, ...</summary>
        private static Object Placeholder(Type type, string path)
        {
            if (placeholders.TryGetValue((type, path), out var found) && found) return found;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            found = File.Exists(file) ? AssetBundle.LoadFromFile(file)?.LoadAllAssetsAsync<Object>().allAssets.FirstOrDefault(type.IsInstanceOfType) : null;
            if (found) return placeholders[(type, path)] = found;
            Object obj = type == typeof(GameObject) ? new GameObject("", true)
                : type == typeof(Material) ? new Material(Shader.Find("Standard"))
                : type == typeof(Texture2D) ? new Texture2D(2, 2)
                : typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type)
                : (Object)Object.NewInstance(type);
            obj.name = path.Substring(path.LastIndexOf('/') + 1);
            return placeholders[(type, path)] = obj;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        /// <summary>A new instance, after its Awake and OnEnable.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)NewInstance(type);
            foreach (var message in new[] { "Awake", "OnEnable" })
                for (var t = type; t != typeof(ScriptableObject); t = t.BaseType)
                {
                    var m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m == null) continue;
                    m.Invoke(so, null);
                    break;
                }
            return so;
        }
    }
}
