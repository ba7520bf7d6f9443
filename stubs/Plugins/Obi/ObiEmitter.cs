// Stands in for the Obi plug-in: emitters, their fluid and granular blueprints, and their shapes.
using System.Collections.Generic;
using UnityEngine;

namespace Obi
{
    public abstract class ObiEmitterBlueprintBase : ObiActorBlueprint
    {
        public uint capacity = 1000;
        public float resolution = 1;
        /// <summary>
        /// Nothing in this stub reads restDensity: BeginStep gives each emitted particle inverse
        /// mass 1, whereas Obi derives particle mass from the rest density and resolution.
        /// </summary>
        public float restDensity = 1000;

        internal override int particleCount => (int)capacity;

        // Distance between emitted particles: 10 cm at resolution 1.
        internal float spacing => 0.1f / Mathf.Max(resolution, 1e-3f);

        protected override void Generate() => positions = new Vector3[capacity];
    }

    public class ObiFluidEmitterBlueprint : ObiEmitterBlueprintBase
    {
        /// <summary>
        /// Nothing in this stub reads these fluid settings, which Obi's fluid density constraints
        /// use.
        /// </summary>
        public float smoothing, viscosity, surfaceTension, buoyancy, atmosphericDrag, atmosphericPressure, vorticity, diffusion;
        public Vector4 diffusionData;
    }

    public class ObiGranularEmitterBlueprint : ObiEmitterBlueprintBase
    {
        public float randomness;
    }

    // Its particles (blueprint capacity) start inactive; solverIndices lists the active ones first.
    public class ObiEmitter : ObiActor
    {
        public float speed;
        public float lifespan = 4;
        /// <summary>
        /// Read by nothing in this stub, which emits into any free slot, whereas Obi's emitter
        /// waits until at least this fraction of its particles is inactive before it resumes
        /// emission.
        /// </summary>
        public float minPoolSize = 0.5f;
        public float randomVelocity;

        public ObiEmitterBlueprintBase emitterBlueprint { get; set; }
        public override ObiActorBlueprint blueprint => emitterBlueprint;

        internal readonly List<ObiEmitterShape> shapes = new List<ObiEmitterShape>();
        private readonly List<(Vector3 point, Vector3 velocity)> samples = new List<(Vector3, Vector3)>();
        private float unemitted;

        public void KillAll()
        {
            while (activeParticleCount > 0) Kill(0);
        }

        private void Kill(int index)
        {
            int last = --activeParticleCount;
            (solverIndices[index], solverIndices[last]) = (solverIndices[last], solverIndices[index]);
            solver.active[solverIndices[last]] = false;
            solver.velocities[solverIndices[last]] = Vector4.zero;
        }

        // Particles die at lifespan. Each time the stream has moved one particle spacing, every shape
        // emits a layer of particles at its sample points, while the capacity lasts.
        internal override void BeginStep(float dt)
        {
            for (int i = activeParticleCount - 1; i >= 0; i--)
                if ((solver.ages[solverIndices[i]] += dt) >= lifespan) Kill(i);
            float spacing = emitterBlueprint.spacing;
            unemitted += speed * dt;
            var toSolver = solver.transform.worldToLocalMatrix;
            for (; unemitted >= spacing; unemitted -= spacing)
                foreach (var shape in shapes.ToArray())
                {
                    if (!shape || !shape.isActiveAndEnabled) continue;
                    samples.Clear();
                    shape.Sample(spacing, speed, samples);
                    foreach (var (point, velocity) in samples)
                    {
                        if (activeParticleCount == solverIndices.Length)
                        {
                            unemitted %= spacing;
                            return;
                        }
                        // Emitted (unemitted - spacing) / speed ago.
                        Vector3 v = shape.transform.TransformDirection(velocity) + Random.insideUnitSphere * randomVelocity;
                        Vector3 p = shape.transform.TransformPoint(point) + v * ((unemitted - spacing) / speed);
                        int slot = solverIndices[activeParticleCount++];
                        solver.positions[slot] = toSolver.MultiplyPoint3x4(p);
                        solver.velocities[slot] = toSolver.MultiplyVector(v);
                        solver.active[slot] = true;
                        solver.invMasses[slot] = 1;
                        solver.ages[slot] = 0;
                    }
                }
        }
    }

    public abstract class ObiEmitterShape : MonoBehaviour
    {
        private ObiEmitter m_Emitter;

        public ObiEmitter Emitter
        {
            get => m_Emitter;
            set
            {
                if (m_Emitter is object) m_Emitter.shapes.Remove(this);
                m_Emitter = value;
                if (value is object) value.shapes.Add(this);
            }
        }

        private void OnDestroy() => Emitter = null;

        // Emission points in the shape's space, each with its particles' velocity.
        internal abstract void Sample(float spacing, float speed, List<(Vector3 point, Vector3 velocity)> samples);

        protected static int Steps(float length, float spacing) => Mathf.Max(1, Mathf.FloorToInt(length / spacing) + 1);

        protected static float Grid(int i, int n, float length) => n == 1 ? 0 : length * ((float)i / (n - 1) - 0.5f);
    }

    public class ObiEmitterShapeCube : ObiEmitterShape
    {
        public enum SamplingMethod { Surface, Volume }

        public SamplingMethod samplingMethod = SamplingMethod.Volume;
        public Vector3 size = new Vector3(0.25f, 0.25f, 0.25f);

        // Volume: a grid through the box, emitting forward. Surface: the grid's points on the faces, emitting out of their face.
        internal override void Sample(float spacing, float speed, List<(Vector3 point, Vector3 velocity)> samples)
        {
            int nx = Steps(size.x, spacing), ny = Steps(size.y, spacing), nz = Steps(size.z, spacing);
            for (int x = 0; x < nx; x++)
                for (int y = 0; y < ny; y++)
                    for (int z = 0; z < nz; z++)
                    {
                        var p = new Vector3(Grid(x, nx, size.x), Grid(y, ny, size.y), Grid(z, nz, size.z));
                        if (samplingMethod == SamplingMethod.Volume)
                        {
                            samples.Add((p, Vector3.forward * speed));
                            continue;
                        }
                        if (x > 0 && x < nx - 1 && y > 0 && y < ny - 1 && z > 0 && z < nz - 1) continue;
                        int axis = 0;
                        for (int a = 1; a < 3; a++)
                            if (Mathf.Abs(p[a]) - size[a] / 2 > Mathf.Abs(p[axis]) - size[axis] / 2) axis = a;
                        var normal = Vector3.zero;
                        normal[axis] = p[axis] < 0 ? -1 : 1;
                        samples.Add((p, normal * speed));
                    }
        }
    }

    public class ObiEmitterShapeDisk : ObiEmitterShape
    {
        public float radius = 0.1f;
        public bool edgeEmission;

        // Rings in the shape's XY plane emitting forward; with edgeEmission the rim alone, emitting outward.
        internal override void Sample(float spacing, float speed, List<(Vector3 point, Vector3 velocity)> samples)
        {
            int rings = Mathf.Max(1, Mathf.FloorToInt(radius / spacing));
            for (int r = edgeEmission ? rings : 0; r <= rings; r++)
            {
                float ringRadius = radius * r / rings;
                int count = r == 0 ? 1 : Mathf.Max(1, Mathf.RoundToInt(2 * Mathf.PI * ringRadius / spacing));
                for (int k = 0; k < count; k++)
                {
                    float angle = 2 * Mathf.PI * k / count;
                    var p = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * ringRadius;
                    samples.Add((p, (edgeEmission ? p.normalized : Vector3.forward) * speed));
                }
            }
        }
    }

    public class ObiEmitterShapeEdge : ObiEmitterShape
    {
        public float lenght = 0.5f;
        public float radialVelocity;

        // Points along the shape's X axis emitting forward; radialVelocity adds a spin about that axis.
        internal override void Sample(float spacing, float speed, List<(Vector3 point, Vector3 velocity)> samples)
        {
            int n = Steps(lenght, spacing);
            for (int i = 0; i < n; i++)
                samples.Add((new Vector3(Grid(i, n, lenght), 0, 0), Vector3.forward * speed + Vector3.up * radialVelocity));
        }
    }

    public class ObiEmitterShapeSphere : ObiEmitterShape
    {
        public enum SamplingMethod { Surface, Volume }

        public SamplingMethod samplingMethod = SamplingMethod.Surface;
        public float radius = 0.1f;

        // Surface: points spread over the sphere on a spiral; Volume: a grid through the ball. Both emit outward.
        internal override void Sample(float spacing, float speed, List<(Vector3 point, Vector3 velocity)> samples)
        {
            if (samplingMethod == SamplingMethod.Surface)
            {
                int n = Mathf.Max(1, Mathf.RoundToInt(4 * Mathf.PI * radius * radius / (spacing * spacing)));
                for (int i = 0; i < n; i++)
                {
                    float y = 1 - 2 * (i + 0.5f) / n, r = Mathf.Sqrt(1 - y * y), angle = i * 2.399963f;
                    var d = new Vector3(Mathf.Cos(angle) * r, y, Mathf.Sin(angle) * r);
                    samples.Add((d * radius, d * speed));
                }
                return;
            }
            int m = Steps(2 * radius, spacing);
            for (int x = 0; x < m; x++)
                for (int y = 0; y < m; y++)
                    for (int z = 0; z < m; z++)
                    {
                        var p = new Vector3(Grid(x, m, 2 * radius), Grid(y, m, 2 * radius), Grid(z, m, 2 * radius));
                        if (p.magnitude <= radius) samples.Add((p, (p.sqrMagnitude > 0 ? p.normalized : Vector3.forward) * speed));
                    }
        }
    }
}
