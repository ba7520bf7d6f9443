// Stands in for NVIDIA Flex: containers that step their actors, and the actors with their particles.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace NVIDIA.Flex
{
    public class FlexContainer : ScriptableObject
    {
        public Material fluidMaterial { get; set; }

        internal readonly List<FlexActor> actors = new List<FlexActor>();
        private readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        // One step of Time.fixedDeltaTime for every actor in the container.
        public void Simulate()
        {
            actors.RemoveAll(a => !a);
            // Unlike NVIDIA Flex, whose solver also holds each asset's constraints (cloth stretch,
            // rigid shapes, soft clusters) and resolves collisions with colliders and between
            // particles, this stub only moves each actor's particles under gravity, one
            // fixedDeltaTime per call.
            foreach (var actor in actors) actor.Step(Time.fixedDeltaTime, gravity);
            Reindex();
        }

        internal void Add(FlexActor actor)
        {
            if (!actors.Contains(actor)) actors.Add(actor);
            Reindex();
        }

        internal void Remove(FlexActor actor)
        {
            actors.Remove(actor);
            Reindex();
        }

        // Container indices: each actor's particles follow those of the actors before it.
        private void Reindex()
        {
            int next = 0;
            foreach (var actor in actors) next = actor.Number(next);
        }
    }

    // Particles are world positions with the inverse mass in w; an actor is (re)made from its asset when enabled.
    public class FlexActor : MonoBehaviour
    {
        internal FlexAsset m_Asset;
        private FlexAsset built;
        private FlexContainer m_Container;
        private Vector4[] m_Particles = new Vector4[0];
        private Vector3[] m_Velocities = new Vector3[0];
        private int[] m_Indices = new int[0];
        private float m_MassScale = 1;

        public FlexAsset asset => m_Asset;
        public bool drawParticles { get; set; }
        public bool fluid { get; set; }
        public bool selfCollide { get; set; }
        public Vector4[] particles => m_Particles;
        public Vector3[] velocities => m_Velocities;
        public int[] indices => m_Indices;

        public FlexContainer container
        {
            get => m_Container;
            set
            {
                if (built is object) m_Container?.Remove(this);
                m_Container = value;
                if (built is object) m_Container?.Add(this);
            }
        }

        public float massScale
        {
            get => m_MassScale;
            set
            {
                m_MassScale = value;
                Weigh();
            }
        }

        private void OnEnable()
        {
            if (m_Asset is object) CreateActor();
        }

        private void OnDisable() => DestroyActor();

        // The asset's points placed by the transform's position and rotation (the asset holds the scale).
        public void CreateActor()
        {
            DestroyActor();
            if (m_Asset is null) return;
            built = m_Asset;
            built.rebuilt += OnRebuilt;
            var points = this is FlexSourceActor ? new Vector3[0] : built.points;
            SetParticles(points.Select(p => (Vector4)(transform.position + transform.rotation * p)).ToArray(), new Vector3[points.Length]);
            m_Container?.Add(this);
        }

        public void DestroyActor()
        {
            if (built is null) return;
            built.rebuilt -= OnRebuilt;
            built = null;
            m_Container?.Remove(this);
            SetParticles(new Vector4[0], new Vector3[0]);
        }

        private void OnRebuilt()
        {
            if (this is FlexSourceActor || built.points.Length == m_Particles.Length) Weigh();
            else CreateActor();
        }

        internal void SetParticles(Vector4[] positions, Vector3[] speeds)
        {
            m_Particles = positions;
            m_Velocities = speeds;
            m_Indices = new int[positions.Length];
            Number(0);
            Weigh();
        }

        internal int Number(int first)
        {
            for (int i = 0; i < m_Indices.Length; i++) m_Indices[i] = first + i;
            return first + m_Indices.Length;
        }

        // Each particle weighs massScale; the asset's fixed particles weigh nothing to move (w = 0).
        private void Weigh()
        {
            for (int i = 0; i < m_Particles.Length; i++)
                m_Particles[i].w = built is object && built.IsFixed(i) || m_MassScale <= 0 ? 0 : 1 / m_MassScale;
        }

        // An impulse on the particle with this container index, or with -1 shared by the whole actor by mass.
        public void ApplyImpulse(Vector3 impulse, int particle)
        {
            if (particle != -1)
            {
                int i = Array.IndexOf(m_Indices, particle);
                if (i >= 0) m_Velocities[i] += impulse * m_Particles[i].w;
                return;
            }
            float mass = m_Particles.Where(p => p.w > 0).Sum(p => 1 / p.w);
            if (mass <= 0) return;
            for (int i = 0; i < m_Particles.Length; i++)
                if (m_Particles[i].w > 0) m_Velocities[i] += impulse / mass;
        }

        // Fixed particles stay; the others fall under gravity.
        internal virtual void Step(float dt, Vector3 gravity)
        {
            for (int i = 0; i < m_Particles.Length; i++)
            {
                if (m_Particles[i].w == 0)
                {
                    m_Velocities[i] = Vector3.zero;
                    continue;
                }
                m_Velocities[i] += gravity * dt;
                Vector3 p = (Vector3)m_Particles[i] + m_Velocities[i] * dt;
                m_Particles[i] = new Vector4(p.x, p.y, p.z, m_Particles[i].w);
            }
        }
    }

    public class FlexClothActor : FlexActor
    {
        public new FlexClothAsset asset { get => (FlexClothAsset)m_Asset; set => m_Asset = value; }
    }

    public class FlexArrayActor : FlexActor
    {
        public new FlexArrayAsset asset { get => (FlexArrayAsset)m_Asset; set => m_Asset = value; }
    }

    public class FlexSolidActor : FlexActor
    {
        public new FlexSolidAsset asset { get => (FlexSolidAsset)m_Asset; set => m_Asset = value; }
    }

    public class FlexSoftActor : FlexActor
    {
        public new FlexSoftAsset asset { get => (FlexSoftAsset)m_Asset; set => m_Asset = value; }
    }

    // Starts empty; each step emits a particle from each asset point along its normal at startSpeed,
    // up to the asset's maxParticles, and drops particles older than lifeTime.
    public class FlexSourceActor : FlexActor
    {
        public new FlexSourceAsset asset { get => (FlexSourceAsset)m_Asset; set => m_Asset = value; }
        public float startSpeed { get; set; } = 1;
        public float lifeTime { get; set; } = 2;

        private float[] ages = new float[0];

        internal override void Step(float dt, Vector3 gravity)
        {
            base.Step(dt, gravity);
            var keep = Enumerable.Range(0, particles.Length).Where(i => ages[i] + dt < lifeTime).ToList();
            var positions = keep.Select(i => (Vector4)(Vector3)particles[i]).ToList();
            var speeds = keep.Select(i => velocities[i]).ToList();
            var newAges = keep.Select(i => ages[i] + dt).ToList();
            var source = asset;
            for (int k = 0; source is object && k < source.points.Length && positions.Count < source.maxParticles; k++)
            {
                positions.Add(transform.position + transform.rotation * source.points[k]);
                speeds.Add(transform.rotation * source.normals[k] * startSpeed);
                newAges.Add(0);
            }
            ages = newAges.ToArray();
            SetParticles(positions.ToArray(), speeds.ToArray());
        }
    }
}
