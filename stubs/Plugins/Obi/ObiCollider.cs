// Stands in for the Obi plug-in: colliders that particles collide with, and their collision material.
using System;
using UnityEngine;

namespace Obi
{
    public abstract class ObiColliderBase : MonoBehaviour
    {
        public ObiCollisionMaterial CollisionMaterial { get; set; }
    }

    // Particles collide with the bounds of the source collider.
    public class ObiCollider : ObiColliderBase
    {
        public Collider sourceCollider { get; set; }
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
