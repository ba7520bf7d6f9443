// Stands in for the engine: the player's frame loop, the life cycle of behaviours and the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class FrameLoop
    {
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool quit;
        private static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        public static int frameCount => Time.frameCount;

        /// <summary>Runs frames until Application.Quit.</summary>
        public static void Run()
        {
            double last = clock.Elapsed.TotalSeconds;
            Input.Listen();
            while (!quit)
            {
                double now = clock.Elapsed.TotalSeconds;
                Time.unscaledDeltaTime = (float)(now - last);
                Time.deltaTime = Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime) * Time.timeScale;
                last = now;
                Time.time += Time.deltaTime;
                Step();
                Time.frameCount++;
                if (Application.targetFrameRate > 0)
                {
                    double wait = 1.0 / Application.targetFrameRate - (clock.Elapsed.TotalSeconds - now);
                    if (wait > 0 && wait < 1) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
            }
            foreach (var mb in Behaviours()) Call(mb, "OnApplicationQuit", null);
        }

        private static MonoBehaviour[] Behaviours() =>
            GameObject.all.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>()
                .Where(m => m && m.enabled).ToArray();

        /// <summary>One frame: input, Start, Update, coroutines, LateUpdate, OnGUI for each key event, end of frame, then destruction.</summary>
        internal static void Step()
        {
            Input.Read();
            foreach (var mb in Behaviours())
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            foreach (var mb in Behaviours()) if (mb.isActiveAndEnabled && !quit) Call(mb, "Update", null);
            Resume(w => w == null || w is WaitForSeconds || w is AsyncOperation || w is IEnumerator || w is Coroutine || !(w is YieldInstruction));
            foreach (var mb in Behaviours()) if (mb.isActiveAndEnabled && !quit) Call(mb, "LateUpdate", null);
            foreach (var e in Input.Events())
            {
                Event.current = e;
                foreach (var mb in Behaviours()) if (mb.isActiveAndEnabled && !quit) Call(mb, "OnGUI", null);
            }
            Event.current = new Event { type = EventType.Layout };
            Resume(w => w is WaitForEndOfFrame);
            DestroyDue();
        }

        /// <summary>FixedUpdate on every enabled behaviour, then the coroutines that wait for it.</summary>
        internal static void FixedUpdate()
        {
            // Run never calls this, so FixedUpdate messages and WaitForFixedUpdate coroutines go
            // on only when it is called directly; Unity runs them on every fixed step of
            // fixedDeltaTime game time, zero or more times a frame.
            foreach (var mb in Behaviours()) if (mb.isActiveAndEnabled) Call(mb, "FixedUpdate", null);
            Resume(w => w is WaitForFixedUpdate);
        }

        internal static void Awaken(Component c)
        {
            if (c is Behaviour b && !(c is MonoBehaviour)) return;
            if (!(c is MonoBehaviour mb) || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.enabledCalled && mb)
            {
                mb.enabledCalled = true;
                Call(mb, "OnEnable", null);
            }
        }

        internal static void Disable(Component c)
        {
            if (c is MonoBehaviour mb && mb.enabledCalled)
            {
                mb.enabledCalled = false;
                // Disabling a behaviour ends its coroutines here; in Unity they keep running while
                // it is disabled and stop only when its object is deactivated or it is destroyed.
                mb.StopAllCoroutines();
                Call(mb, "OnDisable", null);
            }
        }

        /// <summary>Calls a message method by name, whatever its access; true if there was one.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            var type = mb.GetType();
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m == null) return false;
            try
            {
                var result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            owner.coroutines.Add(c);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static void Resume(Func<object, bool> ready)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (!c.done && ready(c.waitingOn) && Ready(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static bool Ready(Coroutine c) => c.waitingOn switch
        {
            WaitForSeconds _ => Time.time >= c.resumeAt,
            AsyncOperation a => a.isDone,
            Coroutine other => other.done,
            _ => true
        };

        private static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                // A coroutine ends as soon as its owner is disabled or inactive, including one
                // started while the owner is disabled, which Unity runs, or inactive, which Unity
                // refuses with an error.
                if (!c.owner || !c.owner.isActiveAndEnabled)
                {
                    c.done = true;
                    break;
                }
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    c.done = true;
                    Debug.LogException(e);
                    break;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                var w = top.Current;
                if (w is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingOn = w;
                if (w is WaitForSeconds s) c.resumeAt = Time.time + s.seconds;
                if ((w is AsyncOperation a && a.isDone) || (w is Coroutine o && o.done)) continue;
                break;
            }
            if (c.done) c.owner?.coroutines.Remove(c);
        }

        internal static void ScheduleDestroy(Object obj, float at) => toDestroy.Add((obj, at));

        private static void DestroyDue()
        {
            var due = toDestroy.Where(d => d.at <= Time.time).ToList();
            toDestroy.RemoveAll(d => d.at <= Time.time);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            switch (obj)
            {
                case GameObject go:
                    foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                    foreach (var c in go.components.ToArray()) DestroyComponent(c);
                    go.transform.SetParentRaw(null);
                    GameObject.all.Remove(go);
                    go.destroyed = true;
                    break;
                case Transform t:
                    DestroyNow(t.gameObject);
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enabledCalled) Disable(mb);
                if (mb.awoken) Call(mb, "OnDestroy", null);
            }
            c.destroyed = true;
        }
    }
}
