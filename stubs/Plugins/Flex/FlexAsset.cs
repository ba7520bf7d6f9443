// Stands in for NVIDIA Flex: assets, which Rebuild makes into particle points from a mesh.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace NVIDIA.Flex
{
    public class FlexAsset : ScriptableObject
    {
        public Vector3 meshLocalScale { get; set; } = Vector3.one;

        // The particles' points in the actor's space, with the mesh's local scale applied.
        internal Vector3[] points = new Vector3[0];
        internal event Action rebuilt;
        private readonly HashSet<int> fixedParticles = new HashSet<int>();

        public void FixedParticle(int index, bool isFixed)
        {
            if (isFixed) fixedParticles.Add(index);
            else fixedParticles.Remove(index);
        }

        internal bool IsFixed(int index) => fixedParticles.Contains(index);

        public void Rebuild()
        {
            points = Build();
            rebuilt?.Invoke();
        }

        protected virtual Vector3[] Build() => new Vector3[0];

        protected Vector3[] Vertices(Mesh mesh) => mesh == null ? new Vector3[0] : mesh.vertices.Select(v => Vector3.Scale(v, meshLocalScale)).ToArray();

        // A grid at `spacing` through the mesh's box, grown by `expansion` on each side.
        protected Vector3[] Fill(Mesh mesh, float spacing, float expansion)
        {
            var vertices = Vertices(mesh);
            if (vertices.Length == 0 || spacing <= 0) return new Vector3[0];
            var box = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) box.Encapsulate(v);
            Vector3 size = box.size + 2 * expansion * Vector3.one;
            int nx = (int)(size.x / spacing) + 1, ny = (int)(size.y / spacing) + 1, nz = (int)(size.z / spacing) + 1;
            var grid = new List<Vector3>();
            for (int x = 0; x < nx; x++)
                for (int y = 0; y < ny; y++)
                    for (int z = 0; z < nz; z++)
                        grid.Add(box.center + new Vector3(x - (nx - 1) * 0.5f, y - (ny - 1) * 0.5f, z - (nz - 1) * 0.5f) * spacing);
            return grid.ToArray();
        }
    }

    // A particle at each vertex of the reference mesh.
    public class FlexClothAsset : FlexAsset
    {
        public Mesh referenceMesh { get; set; }
        public int meshTessellation { get; set; } = 1;
        public float stretchStiffness { get; set; } = 1;
        public float bendStiffness { get; set; } = 1;
        public float tetherStiffness { get; set; }
        public float tetherGive { get; set; }
        public float pressure { get; set; }

        /// <summary>
        /// This stub's cloth asset is only points: stretchStiffness, bendStiffness,
        /// tetherStiffness, tetherGive, pressure and meshTessellation go unread, while the Flex
        /// cloth asset builds its springs and inflation from them.
        /// </summary>
        protected override Vector3[] Build() => Vertices(referenceMesh);
    }

    public class FlexArrayAsset : FlexAsset
    {
        public Mesh boundaryMesh { get; set; }
        public float particleSpacing { get; set; } = 0.1f;
        public float meshExpansion { get; set; }

        protected override Vector3[] Build() => Fill(boundaryMesh, particleSpacing, meshExpansion);
    }

    public class FlexSolidAsset : FlexAsset
    {
        public Mesh boundaryMesh { get; set; }
        public float particleSpacing { get; set; } = 0.1f;
        public float meshExpansion { get; set; }

        protected override Vector3[] Build() => Fill(boundaryMesh, particleSpacing, meshExpansion);
    }

    public class FlexSoftAsset : FlexAsset
    {
        public Mesh boundaryMesh { get; set; }
        public float particleSpacing { get; set; } = 0.1f;
        public float volumeSampling { get; set; }
        public float surfaceSampling { get; set; }
        public float clusterSpacing { get; set; }
        public float clusterRadius { get; set; }
        public float clusterStiffness { get; set; }
        public float linkRadius { get; set; }
        public float linkStiffness { get; set; }

        /// <summary>
        /// Here the soft asset is the plain box grid at particleSpacing, and the sampling, cluster
        /// and link settings go unread, whereas Flex samples the mesh and builds shape-matching
        /// clusters from them.
        /// </summary>
        protected override Vector3[] Build() => Fill(boundaryMesh, particleSpacing, 0);
    }

    // The emission points: the surface mesh's vertices, each emitting along its normal.
    public class FlexSourceAsset : FlexAsset
    {
        public Mesh surfaceMesh { get; set; }
        public int maxParticles { get; set; } = 1000;
        public int meshTessellation { get; set; } = 1;

        internal Vector3[] normals = new Vector3[0];

        protected override Vector3[] Build()
        {
            var vertices = Vertices(surfaceMesh);
            var meshNormals = surfaceMesh == null ? new Vector3[0] : surfaceMesh.normals;
            normals = vertices.Select((v, i) => i < meshNormals.Length ? meshNormals[i] : Vector3.up).ToArray();
            return vertices;
        }
    }
}
