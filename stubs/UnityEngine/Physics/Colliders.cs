// Stands in for the engine: colliders, each a box in its own space (a capsule's or mesh's bounding box).
using System;

namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
        public float bounciness { get; set; }
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
    }

    public class Collider : Component
    {
        // Filled by Physics for the step: world box, attached bodies and the articulation root.
        internal Vector3 min, max;
        internal Rigidbody rb;
        internal ArticulationBody ab, abRoot;

        public bool isTrigger { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public ArticulationBody attachedArticulationBody => GetComponentInParent<ArticulationBody>();
        public Bounds bounds
        {
            get
            {
                WorldBox(out var lo, out var hi);
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }

        // The collider's box in its own space.
        internal virtual void Shape(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.one;
        }

        internal void WorldBox(out Vector3 lo, out Vector3 hi) => WorldBox(transform.position, transform.rotation, out lo, out hi);
        internal void WorldBox(Vector3 position, Quaternion rotation, out Vector3 lo, out Vector3 hi)
        {
            Shape(out var c, out var s);
            Physics.Box(position, rotation, transform.lossyScale, c, s, out lo, out hi);
        }

        internal void Refresh()
        {
            WorldBox(out min, out max);
            rb = attachedRigidbody;
            ab = attachedArticulationBody;
            abRoot = ab;
            while (abRoot != null && abRoot.Parent != null) abRoot = abRoot.Parent;
        }

        internal float Friction => sharedMaterial != null ? sharedMaterial.dynamicFriction : 0.6f;
        internal float Bounce => sharedMaterial != null ? sharedMaterial.bounciness : 0f;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void Shape(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = size;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public int direction { get; set; } = 1;
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;

        internal override void Shape(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = Vector3.one * (2f * radius);
            s[direction] = Mathf.Max(height, 2f * radius);
        }
    }

    public class MeshCollider : Collider
    {
        private Mesh mesh;
        private bool meshSet;

        public bool convex { get; set; }
        // Until one is given, the mesh is the MeshFilter's, as when the engine adds the collider.
        public Mesh sharedMesh
        {
            get => meshSet ? mesh : GetComponent<MeshFilter>()?.sharedMesh;
            set
            {
                mesh = value;
                meshSet = true;
            }
        }

        internal override void Shape(out Vector3 c, out Vector3 s)
        {
            var m = sharedMesh;
            if (m == null || m.bounds.size == Vector3.zero)
            {
                base.Shape(out c, out s);
                return;
            }
            // A flat mesh still gets some thickness, so that what falls on it stops.
            c = m.bounds.center;
            s = Vector3.Max(m.bounds.size, Vector3.one * 0.01f);
        }
    }

    public class CharacterController : Collider
    {
        public bool detectCollisions { get; set; } = true;
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public float skinWidth { get; set; } = 0.08f;
        public float slopeLimit { get; set; } = 45f;

        internal override void Shape(out Vector3 c, out Vector3 s)
        {
            c = Vector3.zero;
            s = new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius);
        }

        // Moves by motion, then steps out of every solid collider it ends up inside.
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            var flags = CollisionFlags.None;
            if (!detectCollisions) return flags;
            WorldBox(out min, out max);
            foreach (var o in Physics.Colliders())
            {
                if (o == this || o.isTrigger || Physics.Ignored(this, o)) continue;
                o.WorldBox(out o.min, out o.max);
                if (!Physics.Penetration(min, max, o.min, o.max, out var n, out var depth)) continue;
                transform.position += n * depth;
                min += n * depth;
                max += n * depth;
                flags |= n.y > 0.7f ? CollisionFlags.Below : n.y < -0.7f ? CollisionFlags.Above : CollisionFlags.Sides;
            }
            return flags;
        }
    }

    public class WheelCollider : Collider
    {
        internal float radius = 0.5f;

        public float brakeTorque { get; set; }
        public float motorTorque { get; set; }
        public float steerAngle { get; set; }
        public float rpm { get; private set; }

        internal override void Shape(out Vector3 c, out Vector3 s)
        {
            c = Vector3.zero;
            s = Vector3.one * (2f * radius);
        }

        // Pushes the body along the wheel's heading, brakes it, keeps it from sliding across the
        // wheel (so that steered wheels turn it), and turns at the body's speed.
        internal void Step(float dt)
        {
            var body = rb;
            if (body == null) return;
            var heading = transform.rotation * Quaternion.Euler(0f, steerAngle, 0f);
            var forward = heading * Vector3.forward;
            if (motorTorque != 0f) body.AddForceAtPosition(forward * (motorTorque / radius), transform.position, ForceMode.Force);
            // Half the sideways speed of the body at the wheel goes each step: all of it would overshoot, as the push turns the body too.
            var pointVelocity = body.velocity + body.dv + Vector3.Cross(body.angularVelocity + body.dw, transform.position - body.worldCenterOfMass);
            float slip = Vector3.Dot(pointVelocity, heading * Vector3.right);
            if (slip != 0f) body.AddForceAtPosition(heading * Vector3.left * (0.5f * slip), transform.position, ForceMode.VelocityChange);
            // With the changes that other wheels made in this step, so that four brakes stop the body once.
            float speed = Vector3.Dot(body.velocity + body.dv, forward);
            if (brakeTorque > 0f && speed != 0f)
            {
                float dv = Mathf.Min(Mathf.Abs(speed), brakeTorque / radius / body.mass * dt);
                body.AddForce(-forward * (Mathf.Sign(speed) * dv), ForceMode.VelocityChange);
                speed -= Mathf.Sign(speed) * dv;
            }
            rpm = speed / (2f * Mathf.PI * radius) * 60f;
        }
    }
}
