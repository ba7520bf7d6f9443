// Stands in for the Obi plug-in: cloth actors, their blueprints and renderers, and particle attachments.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Obi
{
    public abstract class ObiMeshBasedActorBlueprint : ObiActorBlueprint
    {
        public Mesh inputMesh;
        public Vector3 scale = Vector3.one;
    }

    public abstract class ObiClothBlueprintBase : ObiMeshBasedActorBlueprint
    {
        // Pairs of particles joined by a triangle edge.
        internal int[] edges = new int[0];

        // A particle at each (scaled) vertex of the input mesh.
        protected override void Generate()
        {
            positions = inputMesh.vertices.Select(v => Vector3.Scale(v, scale)).ToArray();
            var pairs = new HashSet<(int, int)>();
            var tris = inputMesh.triangles;
            for (int t = 0; t + 2 < tris.Length; t += 3)
                for (int k = 0; k < 3; k++)
                {
                    int a = tris[t + k], b = tris[t + (k + 1) % 3];
                    pairs.Add(a < b ? (a, b) : (b, a));
                }
            edges = pairs.SelectMany(p => new[] { p.Item1, p.Item2 }).ToArray();
        }
    }

    public class ObiClothBlueprint : ObiClothBlueprintBase { }

    public abstract class ObiClothBase : ObiActor
    {
        public bool distanceConstraintsEnabled { get; set; } = true;
        /// <summary>
        /// Only stored here: this stub has no bend or aerodynamic pass, while Obi cloth runs bend
        /// and aerodynamic constraints that these switch.
        /// </summary>
        public bool bendConstraintsEnabled { get; set; } = true;
        public bool aerodynamicsEnabled { get; set; } = true;
        public float stretchingScale { get; set; } = 1;
        public float stretchCompliance { get; set; }
        /// <summary>
        /// The pass in Constrain pulls compressed edges apart as hard as stretched ones, and
        /// maxCompression, bendCompliance, maxBending, drag and lift go unread, whereas Obi lets an
        /// edge shorten by up to maxCompression unresisted.
        /// </summary>
        public float maxCompression { get; set; }
        public float bendCompliance { get; set; }
        public float maxBending { get; set; }
        public float drag { get; set; }
        public float lift { get; set; }

        private float[] restLengths = new float[0];

        internal override void Loaded(ObiSolver by, Matrix4x4 toSolver, int activeCount)
        {
            var edges = ((ObiClothBlueprintBase)blueprint).edges;
            restLengths = new float[edges.Length / 2];
            for (int e = 0; e < restLengths.Length; e++)
                restLengths[e] = Vector3.Distance(by.positions[solverIndices[edges[2 * e]]], by.positions[solverIndices[edges[2 * e + 1]]]);
            base.Loaded(by, toSolver, activeCount);
        }

        // After the pins, each edge is brought back toward its rest length (times stretchingScale),
        // softened by stretchCompliance, for as many iterations as the solver's distance parameters ask.
        internal override void Constrain(float dt)
        {
            base.Constrain(dt);
            var edges = ((ObiClothBlueprintBase)loaded).edges;
            var parameters = solver.distanceConstraintParameters;
            if (!distanceConstraintsEnabled || !parameters.enabled) return;
            float alpha = stretchCompliance / (dt * dt);
            for (int it = 0; it < Mathf.Max(1, parameters.iterations); it++)
                for (int e = 0; e < restLengths.Length; e++)
                {
                    int a = solverIndices[edges[2 * e]], b = solverIndices[edges[2 * e + 1]];
                    float wa = solver.invMasses[a], wb = solver.invMasses[b];
                    Vector3 pa = solver.positions[a], pb = solver.positions[b], d = pb - pa;
                    float length = d.magnitude;
                    if (wa + wb == 0 || length < 1e-9f) continue;
                    Vector3 correction = d / length * ((length - restLengths[e] * stretchingScale) / (wa + wb + alpha));
                    solver.positions[a] = pa + correction * wa;
                    solver.positions[b] = pb - correction * wb;
                }
        }
    }

    public class ObiCloth : ObiClothBase
    {
        private ObiClothBlueprintBase m_Blueprint;

        // A blueprint that was never generated is generated when the cloth takes it.
        public ObiClothBlueprintBase clothBlueprint
        {
            get => m_Blueprint;
            set
            {
                m_Blueprint = value;
                if (value != null && !value.generated) value.GenerateImmediate();
            }
        }

        public override ObiActorBlueprint blueprint => m_Blueprint;
        public float pressure { get; set; } = 1;
        /// <summary>
        /// pressure, tetherConstraintsEnabled and volumeConstraintsEnabled go unread in this stub,
        /// while Obi cloth drives its tether and volume constraints with them.
        /// </summary>
        public bool tetherConstraintsEnabled { get; set; } = true;
        public bool volumeConstraintsEnabled { get; set; } = true;
    }

    // Draws the cloth's input mesh with its vertices at the particles.
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    public abstract class ObiClothRendererBase : MonoBehaviour
    {
        public enum TangentSpaceUpdateMode { OnDemand, PerVertexAOS }

        /// <summary>
        /// Read by nothing here: the drawn mesh copies only vertices and triangles and its normals
        /// are never recomputed, unlike Obi's renderer, which updates normals and tangents.
        /// </summary>
        public TangentSpaceUpdateMode tangentSpaceUpdate;

        private Mesh drawn;

        private void LateUpdate()
        {
            var cloth = GetComponent<ObiClothBase>();
            var bp = cloth ? cloth.loaded as ObiClothBlueprintBase : null;
            if (bp == null || bp.inputMesh == null || bp.inputMesh.vertices.Length != cloth.solverIndices.Length) return;
            var filter = GetComponent<MeshFilter>();
            if (drawn == null || filter.sharedMesh != drawn)
            {
                drawn = new Mesh { name = bp.inputMesh.name, vertices = bp.inputMesh.vertices, triangles = bp.inputMesh.triangles };
                filter.sharedMesh = drawn;
            }
            var toLocal = transform.worldToLocalMatrix * cloth.solver.transform.localToWorldMatrix;
            drawn.vertices = cloth.solverIndices.Select(slot => toLocal.MultiplyPoint3x4(cloth.solver.positions[slot])).ToArray();
            drawn.RecalculateBounds();
        }
    }

    public class ObiClothRenderer : ObiClothRendererBase { }

    // The group's particles move with the target. Both types pin them: the stand-in puts no force back on the target.
    public class ObiParticleAttachment : MonoBehaviour
    {
        public enum AttachmentType { Static, Dynamic }

        public AttachmentType attachmentType { get; set; }
        public ObiParticleGroup particleGroup { get; set; }
        public Transform target { get; set; }

        private Transform boundTarget;
        private ObiParticleGroup boundGroup;
        private int[] boundIndices;
        private Vector3[] offsets;

        internal void Pin(ObiActor actor)
        {
            if (!isActiveAndEnabled || target == null || particleGroup == null) return;
            var solver = actor.solver;
            var toTarget = target.worldToLocalMatrix * solver.transform.localToWorldMatrix;
            var particles = particleGroup.particleIndices.Where(i => i >= 0 && i < actor.solverIndices.Length).Select(i => actor.solverIndices[i]).ToArray();
            if (boundTarget != target || boundGroup != particleGroup || boundIndices != actor.solverIndices)
            {
                // The particles keep where they are relative to the target when first pinned.
                boundTarget = target;
                boundGroup = particleGroup;
                boundIndices = actor.solverIndices;
                offsets = particles.Select(slot => toTarget.MultiplyPoint3x4(solver.positions[slot])).ToArray();
            }
            var toSolver = toTarget.inverse;
            for (int k = 0; k < particles.Length; k++)
            {
                solver.positions[particles[k]] = toSolver.MultiplyPoint3x4(offsets[k]);
                solver.invMasses[particles[k]] = 0;
            }
        }
    }
}
