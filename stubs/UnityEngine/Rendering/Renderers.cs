// Stands in for the engine: renderers, which hold materials and property blocks and give world bounds; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] mats = new Material[0];
        private MaterialPropertyBlock block;

        public bool enabled { get; set; } = true;

        public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = (Material[])(value ?? new Material[0]).Clone(); }

        public Material sharedMaterial
        {
            get => mats.Length > 0 ? mats[0] : null;
            set
            {
                if (mats.Length == 0) mats = new Material[1];
                mats[0] = value;
            }
        }

        // Reading the materials gives this renderer its own copies, as the engine does.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < mats.Length; i++) mats[i] = Own(mats[i]);
                return (Material[])mats.Clone();
            }
            set => sharedMaterials = value;
        }

        // A renderer without a material gets a new one of the default shader, as the engine gives.
        public Material material
        {
            get
            {
                if (mats.Length == 0) mats = new Material[1];
                return mats[0] = mats[0] == null ? new Material(Shader.Find("Standard")) { owner = this } : Own(mats[0]);
            }
            set => sharedMaterial = value;
        }

        private Material Own(Material m)
        {
            if (m == null || m.owner == this) return m;
            var copy = (Material)m.CloneObject();
            copy.name = m.name + " (Instance)";
            copy.owner = this;
            return copy;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block = properties == null ? null : new MaterialPropertyBlock();
            if (block != null)
                foreach (var pair in properties.colors) block.colors[pair.Key] = pair.Value;
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.Clear();
            if (block != null)
                foreach (var pair in block.colors) dest.colors[pair.Key] = pair.Value;
        }

        internal virtual Mesh BoundsMesh => GetComponent<MeshFilter>()?.sharedMesh;

        // The mesh's local bounds, turned into an axis-aligned box in world space.
        public Bounds bounds
        {
            get
            {
                var mesh = BoundsMesh;
                if (mesh == null) return new Bounds(transform.position, Vector3.zero);
                Bounds local = mesh.bounds;
                Vector3 min = Vector3.zero, max = Vector3.zero;
                for (int i = 0; i < 8; i++)
                {
                    var corner = local.center + Vector3.Scale(local.extents,
                        new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    var p = transform.TransformPoint(corner);
                    min = i == 0 ? p : Vector3.Min(min, p);
                    max = i == 0 ? p : Vector3.Max(max, p);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public bool forceMatrixRecalculationPerRender { get; set; }
        internal override Mesh BoundsMesh => sharedMesh;
    }

    /// <summary>
    /// Has no points in this stub, so its bounds are an empty box at the transform unless a mesh
    /// filter is present; Unity bounds the line's points.
    /// </summary>
    public class LineRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }
}
