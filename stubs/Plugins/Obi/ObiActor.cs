// Stands in for the Obi plug-in: actors, their blueprints and particle groups.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Obi
{
    public delegate void ActorBlueprintCallback(ObiActor actor, ObiActorBlueprint blueprint);

    // An actor joins the solver it is placed under at the solver's next step.
    public abstract class ObiActor : MonoBehaviour
    {
        public int[] solverIndices = new int[0];

        public ObiSolver solver { get; private set; }
        public abstract ObiActorBlueprint blueprint { get; }
        public int activeParticleCount { get; internal set; }
        /// <summary>
        /// Only stored in this stub, which reads it nowhere, while an Obi actor changes its
        /// particles' collision phases when it is set.
        /// </summary>
        public bool selfCollisions { get; set; }

        public event ActorBlueprintCallback OnBlueprintLoaded;

        internal ObiActorBlueprint loaded;
        internal bool detached;
        private Matrix4x4 placed;

        private void OnEnable() => detached = false;

        private void OnDisable() => RemoveFromSolver();

        public void RemoveFromSolver()
        {
            detached = true;
            if (solver != null) solver.RemoveActor(this);
        }

        internal virtual void Loaded(ObiSolver by, Matrix4x4 toSolver, int activeCount)
        {
            solver = by;
            loaded = blueprint;
            placed = toSolver;
            activeParticleCount = activeCount;
            OnBlueprintLoaded?.Invoke(this, loaded);
        }

        internal void Unloaded()
        {
            solver = null;
            loaded = null;
            solverIndices = new int[0];
            activeParticleCount = 0;
        }

        // The particles move along when the actor's transform is moved, as a teleport does.
        internal virtual void BeginStep(float dt)
        {
            var now = solver.transform.worldToLocalMatrix * transform.localToWorldMatrix;
            if (now.Equals(placed)) return;
            var move = now * placed.inverse;
            foreach (int slot in solverIndices) solver.positions[slot] = move.MultiplyPoint3x4(solver.positions[slot]);
            placed = now;
        }

        internal virtual void Constrain(float dt)
        {
            foreach (var attachment in GetComponents<ObiParticleAttachment>()) attachment.Pin(this);
        }

        // The mass is shared evenly by the particles; pinned particles stay pinned.
        public void SetMass(float mass)
        {
            if (solver == null || solverIndices.Length == 0 || mass <= 0) return;
            foreach (int slot in solverIndices)
                if (solver.invMasses[slot] != 0) solver.invMasses[slot] = solverIndices.Length / mass;
        }

        // forceMode is any enum with Unity's ForceMode numbers (Force 0, Impulse 1, VelocityChange 2, Acceleration 5).
        public void AddForce(Vector3 force, Enum forceMode) => Push(force, forceMode, false);

        public void AddTorque(Vector3 torque, Enum forceMode) => Push(torque, forceMode, true);

        // A force or torque on the whole actor, about its centre of mass; Force and Acceleration act for one step.
        private void Push(Vector3 value, Enum forceMode, bool angular)
        {
            if (solver == null) return;
            int mode = Convert.ToInt32(forceMode);
            float mass = 0, inertia = 0;
            Vector3 center = Vector3.zero;
            for (int i = 0; i < activeParticleCount; i++)
            {
                float w = solver.invMasses[solverIndices[i]];
                if (w > 0) { mass += 1 / w; center += (Vector3)solver.positions[solverIndices[i]] / w; }
            }
            if (mass == 0) return;
            center /= mass;
            for (int i = 0; i < activeParticleCount; i++)
            {
                float w = solver.invMasses[solverIndices[i]];
                if (w > 0) inertia += ((Vector3)solver.positions[solverIndices[i]] - center).sqrMagnitude / w;
            }
            value = solver.transform.InverseTransformDirection(value);
            if (mode == 0 || mode == 1) value /= angular ? Mathf.Max(inertia, 1e-6f) : mass;
            if (mode == 0 || mode == 5) value *= Time.fixedDeltaTime;
            for (int i = 0; i < activeParticleCount; i++)
            {
                int slot = solverIndices[i];
                if (solver.invMasses[slot] <= 0) continue;
                Vector3 dv = angular ? Vector3.Cross(value, (Vector3)solver.positions[slot] - center) : value;
                solver.velocities[slot] = (Vector3)solver.velocities[slot] + dv;
            }
        }
    }

    public abstract class ObiActorBlueprint : ScriptableObject
    {
        public List<ObiParticleGroup> groups = new List<ObiParticleGroup>();

        // The particles' rest points in the actor's space.
        internal Vector3[] positions = new Vector3[0];
        internal bool generated;
        internal virtual int particleCount => positions.Length;

        public void GenerateImmediate()
        {
            Generate();
            generated = true;
        }

        protected abstract void Generate();
    }

    public class ObiParticleGroup : ScriptableObject
    {
        public List<int> particleIndices = new List<int>();
    }
}
