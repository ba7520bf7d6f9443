// Stands in for the Obi plug-in: the solver that holds its actors' particles and steps them, its updater, particle lists and profiler.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Unity.Collections;
using UnityEngine;

namespace Obi
{
    public static class Oni
    {
        public struct ConstraintParameters
        {
            public enum EvaluationOrder { Sequential, Parallel }

            public bool enabled;
            public EvaluationOrder evaluationOrder;
            public int iterations;
        }
    }

    public class ObiNativeList<T> where T : struct
    {
        private T[] items = new T[16];

        public int count { get; private set; }

        internal T this[int index] { get => items[index]; set => items[index] = value; }

        internal void Add(T item)
        {
            if (count == items.Length) Array.Resize(ref items, count * 2);
            items[count++] = item;
        }

        internal void Clear()
        {
            Array.Clear(items, 0, count);
            count = 0;
        }

        // The first `length` items of the list read as U, e.g. four floats for each Vector4.
        public NativeArray<U> AsNativeArray<U>(int length) where U : struct
        {
            return new NativeArray<U>(MemoryMarshal.Cast<T, U>(items.AsSpan(0, count)).Slice(0, length).ToArray(), Allocator.None);
        }
    }

    public class ObiNativeVector4List : ObiNativeList<Vector4> { }

    public class ObiSolver : MonoBehaviour
    {
        public enum BackendType { Compute, Burst }

        /// <summary>
        /// The solver itself reads only the collision entry's enabled flag, in Substep, and never
        /// an iteration count or evaluation order, whereas Obi runs each constraint group that many
        /// iterations per substep.
        /// </summary>
        public Oni.ConstraintParameters distanceConstraintParameters = On(), bendingConstraintParameters = On(),
            particleCollisionConstraintParameters = On(), particleFrictionConstraintParameters = On(),
            collisionConstraintParameters = On(), frictionConstraintParameters = On(), stretchShearConstraintParameters = On(),
            bendTwistConstraintParameters = On(), tetherConstraintParameters = On(), skinConstraintParameters = On(),
            volumeConstraintParameters = On(), shapeMatchingConstraintParameters = On(), pinConstraintParameters = On(),
            stitchConstraintParameters = On(), densityConstraintParameters = On(), chainConstraintParameters = On();

        public Vector3 gravity = new Vector3(0, -9.81f, 0);

        public BackendType backendType { get; set; } = BackendType.Burst;
        // Particle slots in the solver's space; a removed actor's slots are reused.
        public ObiNativeVector4List positions { get; } = new ObiNativeVector4List();
        public ObiNativeVector4List velocities { get; } = new ObiNativeVector4List();
        internal readonly List<float> invMasses = new List<float>();
        internal readonly List<bool> active = new List<bool>();
        internal readonly List<float> ages = new List<float>();

        private readonly Stack<int> free = new Stack<int>();
        private readonly List<ObiActor> actors = new List<ObiActor>();
        private ObiCollider[] colliders = new ObiCollider[0];
        private Vector3[] previous = new Vector3[0];

        private static Oni.ConstraintParameters On() => new Oni.ConstraintParameters { enabled = true, iterations = 1 };

        public void Teardown()
        {
            foreach (var actor in actors.ToArray()) RemoveActor(actor);
            positions.Clear();
            velocities.Clear();
            invMasses.Clear();
            active.Clear();
            ages.Clear();
            free.Clear();
        }

        private int Allocate(Vector3 position, bool isActive)
        {
            int slot;
            if (free.Count > 0) slot = free.Pop();
            else
            {
                slot = positions.count;
                positions.Add(Vector4.zero);
                velocities.Add(Vector4.zero);
                invMasses.Add(0);
                active.Add(false);
                ages.Add(0);
            }
            positions[slot] = position;
            velocities[slot] = Vector4.zero;
            invMasses[slot] = 1;
            active[slot] = isActive;
            ages[slot] = 0;
            return slot;
        }

        // An actor's particles start at its blueprint's points placed by its transform; an emitter's start inactive.
        private void AddActor(ObiActor actor)
        {
            var bp = actor.blueprint;
            if (!bp.generated || bp.positions.Length != bp.particleCount) bp.GenerateImmediate();
            var toSolver = transform.worldToLocalMatrix * actor.transform.localToWorldMatrix;
            bool emitter = actor is ObiEmitter;
            actor.solverIndices = new int[bp.positions.Length];
            for (int i = 0; i < bp.positions.Length; i++)
                actor.solverIndices[i] = Allocate(toSolver.MultiplyPoint3x4(bp.positions[i]), !emitter);
            actors.Add(actor);
            actor.Loaded(this, toSolver, emitter ? 0 : bp.positions.Length);
        }

        internal void RemoveActor(ObiActor actor)
        {
            if (!actors.Remove(actor)) return;
            foreach (int slot in actor.solverIndices)
            {
                positions[slot] = Vector4.zero;
                velocities[slot] = Vector4.zero;
                active[slot] = false;
                free.Push(slot);
            }
            actor.Unloaded();
        }

        // Takes in the enabled actors below the solver, and reloads those whose blueprint changed.
        internal void PrepareFrame()
        {
            foreach (var actor in actors.ToArray())
                if (!actor || !actor.transform.IsChildOf(transform) || actor.blueprint != actor.loaded || actor.blueprint.particleCount != actor.solverIndices.Length)
                    RemoveActor(actor);
            foreach (var actor in GetComponentsInChildren<ObiActor>())
                if (actor.solver == null && !actor.detached && actor.isActiveAndEnabled && actor.blueprint != null)
                    AddActor(actor);
        }

        internal void BeginStep(float dt)
        {
            colliders = FindObjectsOfType<ObiCollider>();
            foreach (var actor in actors) actor.BeginStep(dt);
        }

        // Position-based: particles with mass move under gravity and velocity, actors constrain them,
        // colliders push them out, and the velocity is the distance moved.
        internal void Substep(float dt)
        {
            int n = positions.count;
            if (previous.Length < n) previous = new Vector3[n];
            for (int i = 0; i < n; i++)
            {
                previous[i] = positions[i];
                if (!active[i] || invMasses[i] == 0) continue;
                Vector3 v = (Vector3)velocities[i] + gravity * dt;
                velocities[i] = v;
                positions[i] = previous[i] + v * dt;
            }
            foreach (var actor in actors) actor.Constrain(dt);
            if (collisionConstraintParameters.enabled) Collide();
            for (int i = 0; i < n; i++)
                if (active[i]) velocities[i] = ((Vector3)positions[i] - previous[i]) / dt;
        }

        // A particle inside an Obi collider's box leaves through the face that it entered by (the last one that it crossed),
        // or the nearest face if it was inside already; friction takes back part of its slide.
        private void Collide()
        {
            var toWorld = transform.localToWorldMatrix;
            var toLocal = toWorld.inverse;
            foreach (var col in colliders)
            {
                if (!col || !col.isActiveAndEnabled || !col.sourceCollider || col.sourceCollider.isTrigger) continue;
                // Every collider counts as its axis-aligned world bounds, whatever its shape,
                // where Obi collides particles against the actual sphere, capsule, box or mesh.
                var b = col.sourceCollider.bounds;
                float friction = col.CollisionMaterial ? col.CollisionMaterial.friction : 0;
                for (int i = 0; i < positions.count; i++)
                {
                    if (!active[i] || invMasses[i] == 0) continue;
                    Vector3 p = toWorld.MultiplyPoint3x4(positions[i]);
                    if (!b.Contains(p)) continue;
                    Vector3 q = toWorld.MultiplyPoint3x4(previous[i]), lo = p - b.min, hi = b.max - p, push = Vector3.zero;
                    float depth = float.MaxValue, entered = -1;
                    for (int a = 0; a < 3; a++)
                    {
                        float crossed = q[a] < b.min[a] ? (b.min[a] - q[a]) / (p[a] - q[a]) : q[a] > b.max[a] ? (q[a] - b.max[a]) / (q[a] - p[a]) : -1;
                        if (crossed > entered) { entered = crossed; push = Vector3.zero; push[a] = q[a] < b.min[a] ? -lo[a] : hi[a]; }
                        if (entered >= 0) continue;
                        if (lo[a] < depth) { depth = lo[a]; push = Vector3.zero; push[a] = -lo[a]; }
                        if (hi[a] < depth) { depth = hi[a]; push = Vector3.zero; push[a] = hi[a]; }
                    }
                    Vector3 slide = p - q;
                    slide -= push.sqrMagnitude > 0 ? Vector3.Project(slide, push) : Vector3.zero;
                    positions[i] = toLocal.MultiplyPoint3x4(p + push - slide * friction);
                }
            }
        }
    }

    public abstract class ObiUpdater : MonoBehaviour
    {
        public List<ObiSolver> solvers = new List<ObiSolver>();

        private IEnumerable<ObiSolver> Live => solvers.Where(s => s && s.isActiveAndEnabled).ToArray();

        protected void PrepareFrame()
        {
            foreach (var solver in Live) solver.PrepareFrame();
        }

        protected void BeginStep(float stepDeltaTime)
        {
            foreach (var solver in Live) solver.BeginStep(stepDeltaTime);
        }

        protected void Substep(float stepDeltaTime, float substepDeltaTime, int substepsLeft)
        {
            foreach (var solver in Live) solver.Substep(substepDeltaTime);
        }

        // The stand-in keeps no state across a step's end, and renderers read the particles as they are.
        protected void EndStep(float substepDeltaTime) { }

        protected void Interpolate(float stepDeltaTime, float accumulatedTime) { }
    }

    public class ObiProfiler : MonoBehaviour
    {
        // The stand-in records no timings.
        public static void EnableProfiler() { }

        public static void DisableProfiler() { }
    }
}
