// Stands in for the engine: meshes with real vertex data and bounds, and the mesh filter that holds one.
using System;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] verts = new Vector3[0];
        private Vector3[] norms = new Vector3[0];
        private Vector2[] uvs = new Vector2[0];
        private int[] tris = new int[0];
        internal bool readable = true;
        internal Object owner;

        public bool isReadable => readable;
        public Bounds bounds { get; set; }
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        public Vector3[] normals { get => (Vector3[])norms.Clone(); set => norms = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = (Vector2[])(value ?? new Vector2[0]).Clone(); }
        public int[] triangles
        {
            get => (int[])tris.Clone();
            set
            {
                // Indices are not checked here; Unity rejects triangle indices that point past the
                // vertex array and reports an error.
                tris = (int[])(value ?? new int[0]).Clone();
                RecalculateBounds();
            }
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = verts[0], max = verts[0];
            foreach (var v in verts)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        public void RecalculateNormals()
        {
            var sum = new Vector3[verts.Length];
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                int a = tris[i], b = tris[i + 1], c = tris[i + 2];
                // Unnormalized, so larger faces weigh more; clockwise winding faces the viewer.
                var n = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
                sum[a] += n;
                sum[b] += n;
                sum[c] += n;
            }
            for (int i = 0; i < sum.Length; i++) sum[i] = sum[i].normalized;
            norms = sum;
        }

        internal override Object CloneObject()
        {
            var copy = (Mesh)base.CloneObject();
            copy.owner = null;
            return copy;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null) sharedMesh = new Mesh { owner = this };
                else if (sharedMesh.owner != this)
                {
                    var copy = (Mesh)sharedMesh.CloneObject();
                    copy.name = sharedMesh.name + " Instance";
                    copy.owner = this;
                    sharedMesh = copy;
                }
                return sharedMesh;
            }
            set
            {
                if (value != null && value.owner == null) value.owner = this;
                sharedMesh = value;
            }
        }
    }
}
