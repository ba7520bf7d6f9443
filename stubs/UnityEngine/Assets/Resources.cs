// Stands in for the engine: Resources, whose assets are not here (Load gives a blank placeholder named after its path; a trigger prefab, its collider), and ScriptableObject.
using System;
using System.Collections.Generic;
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

        /// <summary>The same blank asset for the same path and type: a GameObject template, a material, a texture, ...</summary>
        private static Object Placeholder(Type type, string path)
        {
            if (placeholders.TryGetValue((type, path), out var found) && found) return found;
            Object obj = type == typeof(GameObject) ? new GameObject("", true)
                : type == typeof(Material) ? new Material(Shader.Find("Standard"))
                : type == typeof(Texture2D) ? new Texture2D(2, 2)
                : typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type)
                : (Object)Object.NewInstance(type);
            obj.name = path.Substring(path.LastIndexOf('/') + 1);
            if (obj is GameObject go && path.StartsWith("triggers/")) Trigger(go);
            return placeholders[(type, path)] = obj;
        }

        /// <summary>A trigger prefab (trigger_cube, trigger_sphere, trigger_cylinder) holds a trigger collider of its unit shape.</summary>
        private static void Trigger(GameObject go)
        {
            Collider c = go.name.EndsWith("cube") ? go.AddComponent<BoxCollider>() : go.AddComponent<CapsuleCollider>();
            if (c is CapsuleCollider capsule) capsule.height = go.name.EndsWith("cylinder") ? 2f : 1f;
            c.isTrigger = true;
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
