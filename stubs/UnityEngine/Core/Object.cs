// Stands in for the engine: the base of every engine object; a destroyed object equals null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Only None, the two single flags shown and the two combined flags are here, and the combined
    /// values match Unity's. The other single flags Unity defines (DontSaveInEditor, NotEditable,
    /// DontSaveInBuild, DontUnloadUnusedAsset) are absent from this stub.
    /// </summary>
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }

    public partial class Object
    {
        private static int nextId = 1;
        private int instanceId = nextId++;
        internal bool destroyed;

        private string m_Name = "";
        public virtual string name { get => m_Name; set => m_Name = value; }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => instanceId;
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.destroyed, yNull = y is null || y.destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !(exists is null) && !exists.destroyed;

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (obj) FrameLoop.ScheduleDestroy(obj, Time.time + t);
        }
        public static void DestroyImmediate(Object obj) => FrameLoop.DestroyNow(obj);
        /// <summary>
        /// The body is empty, so the call has no effect in this stub. In Unity it moves the
        /// object's root into a separate scene that outlives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var found = new List<T>();
            foreach (var go in GameObject.all.ToArray())
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (go is T g) found.Add(g);
                found.AddRange(go.components.OfType<T>().Where(c => c));
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var clone = Clone(original, parent);
            var t = clone is GameObject g ? g.transform : ((Component)clone).transform;
            t.position = position;
            t.rotation = rotation;
            return (T)clone;
        }
        public static Object Instantiate(Object original) => Clone(original, null);

        /// <summary>A memberwise copy that gets a new id; engine objects with inner state override it.</summary>
        internal virtual Object CloneObject()
        {
            var copy = (Object)MemberwiseClone();
            copy.instanceId = nextId++;
            copy.destroyed = false;
            return copy;
        }

        private static Object Clone(Object original, Transform parent, bool worldPositionStays = false)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is GameObject sg ? sg : (original as Component)?.gameObject;
            if (source == null) return original.CloneObject();
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map) Remap(pair.Key, pair.Value, map);
            if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            root.Activate();
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false) { tag = source.tag, layer = source.layer };
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            foreach (var c in source.components)
            {
                Component cc;
                if (c is Transform st)
                {
                    cc = copy.transform;
                    var ct = (Transform)cc;
                    if (st.GetType() != ct.GetType()) ct = copy.ReplaceTransform(st.GetType());
                    ct.CopyLocal(st);
                    cc = ct;
                }
                else
                {
                    cc = (Component)(c.GetType().Assembly == typeof(Object).Assembly ? c.CloneObject() : NewInstance(c.GetType()));
                    cc.gameObject = copy;
                    copy.components.Add(cc);
                }
                cc.name = c.name;
                map[c] = cc;
            }
            foreach (Transform child in source.transform)
                CopyTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
            return copy;
        }

        internal static object NewInstance(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
        }

        private static void Remap(Object src, Object dst, Dictionary<Object, Object> map)
        {
            if (src is GameObject) return;
            bool engine = src.GetType().Assembly == typeof(Object).Assembly;
            for (var type = src.GetType(); type != typeof(Component) && type != typeof(Transform); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engine && !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly && !engine) continue;
                    // A public or SerializeField field whose value reaches CopyValue's default
                    // case, such as a Dictionary, is shared by reference with the clone. In Unity
                    // such a type is not serialized, so the clone keeps its own field initializer
                    // value. A null field of a serializable class also stays null here, where
                    // Unity's serializer gives the clone a fresh instance.
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
                }
            }
        }

        /// <summary>Objects in the copied tree are remapped; arrays, lists and serializable classes are copied by value.</summary>
        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(arr.GetValue(i), map, depth), i);
                    return arr;
                case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l) list.Add(CopyValue(item, map, depth));
                    return list;
                // Serializable structs do not match this case and are returned as they are. Object
                // references inside them therefore still point into the original tree, whereas
                // Unity's serializer remaps references inside serializable structs too.
                case object v when depth < 10 && v.GetType().IsClass && v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v is string) && !(v is Delegate)
                    && v.GetType().Assembly != typeof(object).Assembly:
                    var copy = NewInstance(v.GetType());
                    for (var t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
                    return copy;
                default: return value;
            }
        }
    }
}
