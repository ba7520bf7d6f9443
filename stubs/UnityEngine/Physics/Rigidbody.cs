// Stands in for the engine: rigid bodies, moved by Physics.Simulate.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum CollisionDetectionMode { Discrete = 0, ContinuousDynamic = 2, ContinuousSpeculative = 3 }
    [Flags] public enum RigidbodyConstraints { None = 0 }

    public class Rigidbody : Component
    {
        private Vector3 v, w, com;
        private bool kinematic, comSet;
        // Changes waiting for the next step: accelerations (per second) and instant velocity changes.
        internal Vector3 accel, angAccel, dv, dw;
        // The velocity before contacts were resolved, for Collision.relativeVelocity.
        internal Vector3 preVelocity;
        internal bool sleeping;
        internal int stillSteps;

        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        /// <summary>
        /// Constraints are stored but never applied in this stub, unlike Unity, which freezes the
        /// chosen axes.
        /// </summary>
        public RigidbodyConstraints constraints { get; set; }
        public bool isKinematic
        {
            get => kinematic;
            set
            {
                kinematic = value;
                WakeUp();
            }
        }
        public Vector3 velocity
        {
            get => v;
            set
            {
                v = value;
                WakeUp();
            }
        }
        public Vector3 angularVelocity
        {
            get => w;
            set
            {
                w = value;
                WakeUp();
            }
        }
        // Unless set, the centre of the body's collider boxes.
        public Vector3 centerOfMass
        {
            get => comSet ? com : transform.InverseTransformPoint(Physics.BodyBox(this, out var size));
            set
            {
                com = value;
                comSet = true;
            }
        }
        internal Vector3 worldCenterOfMass => comSet ? transform.TransformPoint(com) : Physics.BodyBox(this, out _);

        public bool IsSleeping() => sleeping;
        internal void WakeUp()
        {
            sleeping = false;
            stillSteps = 0;
        }
        internal void SetVelocity(Vector3 linear, Vector3 angular)
        {
            v = linear;
            w = angular;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: accel += force / mass; break;
                case ForceMode.Acceleration: accel += force; break;
                case ForceMode.Impulse: dv += force / mass; break;
                default: dv += force; break;
            }
            WakeUp();
        }

        // Torque turns through the inertia of the body's box, taken about its world axes.
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            Physics.BodyBox(this, out var s);
            var m = mode == ForceMode.Acceleration || mode == ForceMode.VelocityChange ? 1f : mass;
            var inertia = new Vector3(s.y * s.y + s.z * s.z, s.x * s.x + s.z * s.z, s.x * s.x + s.y * s.y) * (m / 12f);
            var a = new Vector3(torque.x / Mathf.Max(inertia.x, 1e-4f), torque.y / Mathf.Max(inertia.y, 1e-4f), torque.z / Mathf.Max(inertia.z, 1e-4f));
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) angAccel += a;
            else dw += a;
            WakeUp();
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }

        /// <summary>
        /// Moves the transform at once in this stub, unlike Unity, which carries out the move
        /// during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
            WakeUp();
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
            WakeUp();
        }

        // One step of motion: forces, gravity, drag, then the move itself.
        internal void Integrate(float dt)
        {
            if (kinematic || sleeping)
            {
                accel = angAccel = dv = dw = Vector3.zero;
                return;
            }
            v += accel * dt + dv;
            w += angAccel * dt + dw;
            accel = angAccel = dv = dw = Vector3.zero;
            if (useGravity) v += Physics.gravity * dt;
            v *= Mathf.Max(0f, 1f - drag * dt);
            w *= Mathf.Max(0f, 1f - angularDrag * dt);
            transform.position += v * dt;
            float angle = w.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0f) transform.rotation = Quaternion.AngleAxis(angle, w.normalized) * transform.rotation;
        }

        // Sleeps once its mass-normalised kinetic energy stays under the threshold for a few steps.
        internal void CheckSleep()
        {
            if (sleeping) return;
            if (0.5f * (v.sqrMagnitude + w.sqrMagnitude) < Physics.sleepThreshold)
            {
                if (++stillSteps >= 5)
                {
                    sleeping = true;
                    v = w = Vector3.zero;
                }
            }
            else stillSteps = 0;
        }
    }

    [RequireComponent(typeof(Rigidbody))]
    public class ConstantForce : Behaviour
    {
        public Vector3 force { get; set; }
        public Vector3 relativeForce { get; set; }
        public Vector3 torque { get; set; }
        public Vector3 relativeTorque { get; set; }

        internal void Apply()
        {
            var body = GetComponent<Rigidbody>();
            if (body == null) return;
            if (force != Vector3.zero || relativeForce != Vector3.zero) body.AddForce(force + transform.TransformDirection(relativeForce));
            if (torque != Vector3.zero || relativeTorque != Vector3.zero) body.AddTorque(torque + transform.TransformDirection(relativeTorque));
        }
    }
}
