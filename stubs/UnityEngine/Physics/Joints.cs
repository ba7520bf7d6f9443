// Stands in for the engine: joints, which after each step put their body back where the joint allows.
using System;

namespace UnityEngine
{
    public enum ConfigurableJointMotion { Locked = 0, Limited = 1, Free = 2 }

    public struct JointLimits
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    public struct JointMotor
    {
        public float force { get; set; }
        public bool freeSpin { get; set; }
        public float targetVelocity { get; set; }
    }

    public struct JointSpring
    {
        public float damper;
        public float spring;
        public float targetPosition;
    }

    public struct SoftJointLimit
    {
        public float limit { get; set; }
    }

    [RequireComponent(typeof(Rigidbody))]
    public class Joint : Component
    {
        private Rigidbody connected;
        // The pose in the connected body's frame (or the world's) when the joint first stepped.
        internal bool posed, broken;
        internal Vector3 relPos;
        internal Quaternion relRot;

        public Vector3 axis { get; set; } = Vector3.right;
        public float breakForce { get; set; } = float.PositiveInfinity;
        public float breakTorque { get; set; } = float.PositiveInfinity;
        public Rigidbody connectedBody
        {
            get => connected;
            set
            {
                connected = value;
                posed = false;
            }
        }

        // Takes the pose to hold, before the first step moves anything.
        internal void Capture()
        {
            if (posed) return;
            var q = connected != null ? connected.transform.rotation : Quaternion.identity;
            relPos = Quaternion.Inverse(q) * (transform.position - (connected != null ? connected.transform.position : Vector3.zero));
            relRot = Quaternion.Inverse(q) * transform.rotation;
            posed = true;
            Posed();
        }

        internal void Step(float dt)
        {
            var body = GetComponent<Rigidbody>();
            if (body == null || broken || !posed) return;
            Vector3 p = connected != null ? connected.transform.position : Vector3.zero;
            Quaternion q = connected != null ? connected.transform.rotation : Quaternion.identity;
            Vector3 cv = connected != null ? connected.velocity : Vector3.zero, cw = connected != null ? connected.angularVelocity : Vector3.zero;
            var inv = Quaternion.Inverse(q);
            var offset = inv * (transform.position - p);
            var turn = inv * transform.rotation;
            Hold(body, ref offset, ref turn, ref cv, ref cw, dt);
            var newPos = p + q * offset;
            var newRot = q * turn;
            // A joint breaks when holding the body would take more than its break force or torque.
            float m = body.mass, dt2 = Mathf.Max(dt * dt, 1e-8f);
            if (m * Vector3.Distance(newPos, transform.position) / dt2 > breakForce
                || m * Quaternion.Angle(newRot, transform.rotation) * Mathf.Deg2Rad / dt2 > breakTorque)
            {
                gameObject.SendMessage("OnJointBreak", m * Vector3.Distance(newPos, transform.position) / dt2, SendMessageOptions.DontRequireReceiver);
                broken = true;
                Destroy(this);
                return;
            }
            // The pose and velocity are set outright on this body alone, so the connected body
            // never feels the pull, whereas Unity's solver applies the joint's forces to both
            // bodies.
            transform.SetPositionAndRotation(newPos, newRot);
            body.SetVelocity(cv, cw);
        }

        internal virtual void Posed() { }

        // Given the body's pose and the connected body's velocity, both in the connected frame
        // (velocities in the world), leaves what the joint allows. A plain joint holds everything.
        internal virtual void Hold(Rigidbody body, ref Vector3 offset, ref Quaternion turn, ref Vector3 v, ref Vector3 w, float dt)
        {
            offset = relPos;
            turn = relRot;
        }
    }

    public class FixedJoint : Joint { }

    public class HingeJoint : Joint
    {
        private float m_Angle, m_Velocity;

        public float angle => m_Angle;
        public float velocity => m_Velocity;
        public JointLimits limits { get; set; }
        public JointMotor motor { get; set; }
        public JointSpring spring { get; set; }
        public bool useLimits { get; set; }
        public bool useMotor { get; set; }
        public bool useSpring { get; set; }

        internal override void Posed() => m_Angle = m_Velocity = 0f;

        // Turns about the axis only: at the motor's speed, pulled by the spring, within the limits.
        internal override void Hold(Rigidbody body, ref Vector3 offset, ref Quaternion turn, ref Vector3 v, ref Vector3 w, float dt)
        {
            var worldAxis = (connectedBody != null ? connectedBody.transform.rotation : Quaternion.identity) * relRot * axis.normalized;
            float speed = Vector3.Dot(body.angularVelocity - w, worldAxis) * Mathf.Rad2Deg;
            // The motor's force only has to be positive: the speed jumps straight to
            // targetVelocity, whereas Unity accelerates the hinge toward it with at most that
            // force.
            if (useMotor && motor.force > 0f && (!motor.freeSpin || Mathf.Abs(motor.targetVelocity) > Mathf.Abs(speed))) speed = motor.targetVelocity;
            if (useSpring)
            {
                float m = body.mass;
                speed = (speed + dt * spring.spring * (spring.targetPosition - m_Angle) / m) / (1f + dt * spring.damper / m + dt * dt * spring.spring / m);
            }
            float next = m_Angle + speed * dt;
            if (useLimits && limits.min <= limits.max && (next < limits.min || next > limits.max))
            {
                next = Mathf.Clamp(next, limits.min, limits.max);
                speed = 0f;
            }
            m_Angle = next;
            m_Velocity = speed;
            offset = relPos;
            turn = relRot * Quaternion.AngleAxis(m_Angle, axis);
            w += worldAxis * (speed * Mathf.Deg2Rad);
        }
    }

    public class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion yMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion zMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularXMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularYMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularZMotion { get; set; } = ConfigurableJointMotion.Free;
        public SoftJointLimit linearLimit { get; set; }
        public Vector3 secondaryAxis { get; set; } = Vector3.up;

        // Slides along the joint's axes as each motion allows; turns only if some angle is not locked.
        internal override void Hold(Rigidbody body, ref Vector3 offset, ref Quaternion turn, ref Vector3 v, ref Vector3 w, float dt)
        {
            var x = (relRot * axis).normalized;
            var z = Vector3.Cross(x, relRot * secondaryAxis).normalized;
            var y = Vector3.Cross(z, x);
            var delta = offset - relPos;
            var bodyV = body.velocity - v;
            var q = connectedBody != null ? connectedBody.transform.rotation : Quaternion.identity;
            offset = relPos;
            var motions = new[] { xMotion, yMotion, zMotion };
            var axes = new[] { x, y, z };
            for (int i = 0; i < 3; i++)
            {
                float d = Vector3.Dot(delta, axes[i]);
                float held = motions[i] == ConfigurableJointMotion.Locked ? 0f
                    : motions[i] == ConfigurableJointMotion.Limited ? Mathf.Clamp(d, -linearLimit.limit, linearLimit.limit) : d;
                offset += axes[i] * held;
                if (held == d) v += (q * axes[i]) * Vector3.Dot(bodyV, q * axes[i]);
            }
            // Rotation is all or nothing here: unless all three angular motions are Locked, the
            // body turns freely about every axis, whereas Unity locks, limits or frees each
            // angular axis on its own.
            if (angularXMotion == ConfigurableJointMotion.Locked && angularYMotion == ConfigurableJointMotion.Locked && angularZMotion == ConfigurableJointMotion.Locked)
                turn = relRot;
            else w = body.angularVelocity;
        }
    }
}
