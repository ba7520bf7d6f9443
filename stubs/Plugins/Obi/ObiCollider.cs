// Stands in for the Obi plug-in: colliders that particles collide with, and their collision material.
using System;
using UnityEngine;

namespace Obi
{
    // The properties keep their values in serialized fields, so that a prefab's colliders keep them when instantiated.
    public abstract class ObiColliderBase : MonoBehaviour
    {
        [SerializeField] private ObiCollisionMaterial material;

        public ObiCollisionMaterial CollisionMaterial { get => material; set => material = value; }
    }

    // Particles collide with the bounds of the source collider.
    public class ObiCollider : ObiColliderBase
    {
        [SerializeField] private Collider m_SourceCollider;

        public Collider sourceCollider { get => m_SourceCollider; set => m_SourceCollider = value; }
    }

    public class ObiCollisionMaterial : ScriptableObject
    {
        public float dynamicFriction;
        public float staticFriction;
        public float stickiness;
        public float stickDistance;
        // The callers' own combine-mode enum.
        public Enum frictionCombine;
        public Enum stickinessCombine;

        // The friction that solvers use, as UpdateMaterial last pushed it.
        internal float friction;

        public void UpdateMaterial() => friction = Mathf.Clamp01(dynamicFriction);
    }
}
