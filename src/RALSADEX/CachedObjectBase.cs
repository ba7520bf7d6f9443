using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RALSADEX
{
    /// <summary>
    /// The base of every cached object: its GameObject, ID and category, and the renderers,
    /// colliders and meshes found under it when it is cached.
    /// </summary>
    public abstract class CachedObjectBase
    {
        /// <summary>
        /// The corners and centre of the bounds as signs of the extents, in the order of
        /// Utils.PositionInBounds.
        /// </summary>
        private static readonly Vector3[] BoundsSigns =
        {
            new Vector3(1, 1, -1),
            new Vector3(-1, 1, -1),
            new Vector3(1, -1, 1),
            new Vector3(-1, -1, 1),
            new Vector3(1, -1, -1),
            new Vector3(-1, -1, -1),
            Vector3.zero
        };

        public GameObject go;
        public int id;
        public string category;
        public Renderer[] renderers;
        public Collider[] colliders;
        public MeshFilter[] meshes;
        /// <summary>
        /// Empty objects attached to this object, by empty object ID.
        /// </summary>
        public Dictionary<int, Transform> emptyObjects = new Dictionary<int, Transform>();
        /// <summary>
        /// The containment regions of this object.
        /// </summary>
        public List<ContainerShape> containerShapes = new List<ContainerShape>();
        /// <summary>
        /// Empty children at the points of the object's bounds when it was cached, indexed by
        /// Utils.PositionInBounds, so they move with the object.
        /// </summary>
        public Transform[] boundsPositions;

        protected CachedObjectBase(GameObject go, int id, string category)
        {
            this.go = go;
            this.id = id;
            this.category = category;
            renderers = go.GetComponentsInChildren<Renderer>();
            colliders = go.GetComponentsInChildren<Collider>();
            meshes = go.GetComponentsInChildren<MeshFilter>();
            // The renderers' world bounds, or the colliders' when nothing is rendered.
            Bounds bounds = new Bounds(go.transform.position, Vector3.zero);
            bool first = true;
            foreach (Bounds b in renderers.Length > 0 ? renderers.Select(r => r.bounds) : colliders.Select(c => c.bounds))
            {
                if (first) bounds = b;
                else bounds.Encapsulate(b);
                first = false;
            }
            boundsPositions = new Transform[BoundsSigns.Length];
            for (int i = 0; i < boundsPositions.Length; i++)
            {
                boundsPositions[i] = new GameObject(((Utils.PositionInBounds)i).ToString()).transform;
                boundsPositions[i].position = bounds.center + Vector3.Scale(bounds.extents, BoundsSigns[i]);
                boundsPositions[i].parent = go.transform;
            }
        }

        /// <summary>
        /// Destroy the physic materials of this object's colliders.
        /// </summary>
        public void DestroyPhysicMaterials()
        {
            foreach (Collider c in colliders)
            {
                if (c != null && c.sharedMaterial != null)
                {
                    Object.Destroy(c.sharedMaterial);
                }
            }
        }

        /// <summary>
        /// Start or stop sending this object's collisions.
        /// </summary>
        /// <param name="collisionTypes">Bit 1: objects, bit 2: the environment.</param>
        public abstract void ListenForCollisions(bool enter, bool stay, bool exit, int collisionTypes);
    }
}
