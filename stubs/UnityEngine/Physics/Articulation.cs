// Stands in for the engine: articulation bodies, whose joints Physics.Simulate drives toward their targets.
using System;

namespace UnityEngine
{
    public enum ArticulationJointType { FixedJoint = 0, PrismaticJoint = 1, RevoluteJoint = 2, SphericalJoint = 3 }

    public struct ArticulationDrive
    {
        public float lowerLimit;
        public float upperLimit;
        public float stiffness;
        public float damping;
        public float forceLimit;
        public float target;
    }

    public struct ArticulationReducedSpace
    {
        private float x, y, z;
        public int dofCount;

        internal ArticulationReducedSpace(float[] values, int count)
        {
            x = values[0];
            y = values[1];
            z = values[2];
            dofCount = count;
        }

        internal float[] ToArray() => new[] { x, y, z };

        public float this[int i]
        {
            get
            {
                Check(i);
                return i == 0 ? x : i == 1 ? y : z;
            }
            set
            {
                Check(i);
                if (i == 0) x = value;
                else if (i == 1) y = value;
                else z = value;
            }
        }

        private void Check(int i)
        {
            if (i < 0 || i >= dofCount) throw new IndexOutOfRangeException();
        }
    }

    public class ArticulationBody : Behaviour
    {
        // A joint's positions are in radians (metres for a prismatic joint); its drives in degrees (metres).
        private ArticulationDrive x = Free(), y = Free(), z = Free();
        private int driveAxis;
        private float[] pos = new float[3], vel = new float[3], force = new float[3];
        private bool rested, tracked;
        private Vector3 restPos, lastPos;
        private Quaternion restRot, lastRot;
        private int stillSteps;

        private static ArticulationDrive Free() => new ArticulationDrive { forceLimit = float.MaxValue };

        /// <summary>
        /// Setting velocity or angularVelocity here moves nothing, and Track overwrites both from
        /// how far the transform moved, whereas in Unity setting them changes how the body moves.
        /// </summary>
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public Vector3 centerOfMass { get; set; }
        public bool immovable { get; set; }
        public float jointFriction { get; set; } = 0.05f;
        public float mass { get; set; } = 1f;
        public ArticulationJointType jointType { get; set; }
        // A one-axis joint moves on the axis whose drive was set last.
        public ArticulationDrive xDrive { get => x; set { x = value; driveAxis = 0; } }
        public ArticulationDrive yDrive { get => y; set { y = value; driveAxis = 1; } }
        public ArticulationDrive zDrive { get => z; set { z = value; driveAxis = 2; } }

        internal ArticulationBody Parent => transform.parent != null ? transform.parent.GetComponentInParent<ArticulationBody>() : null;

        /// <summary>
        /// A spherical joint always counts three degrees of freedom here, whereas in Unity dofCount
        /// counts only the axes whose motion is not locked.
        /// </summary>
        public int dofCount => Parent == null ? 0
            : jointType == ArticulationJointType.SphericalJoint ? 3
            : jointType == ArticulationJointType.FixedJoint ? 0 : 1;

        public ArticulationReducedSpace jointPosition
        {
            get => new ArticulationReducedSpace(pos, dofCount);
            set
            {
                Rest();
                pos = value.ToArray();
                vel = new float[3];
                Pose();
            }
        }
        public ArticulationReducedSpace jointForce
        {
            get => new ArticulationReducedSpace(force, dofCount);
            set => force = value.ToArray();
        }

        public bool IsSleeping() => stillSteps >= 5;

        public void TeleportRoot(Vector3 position, Quaternion rotation)
        {
            transform.SetPositionAndRotation(position, rotation);
            foreach (var b in GetComponentsInChildren<ArticulationBody>(true)) b.tracked = false;
        }

        private void Rest()
        {
            if (rested) return;
            rested = true;
            restPos = transform.localPosition;
            restRot = transform.localRotation;
        }

        private static Vector3 Axis(int i) => i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward;

        private void Pose()
        {
            switch (jointType)
            {
                case ArticulationJointType.PrismaticJoint:
                    transform.localPosition = restPos + restRot * Axis(driveAxis) * pos[0];
                    break;
                case ArticulationJointType.RevoluteJoint:
                    transform.localRotation = restRot * Quaternion.AngleAxis(pos[0] * Mathf.Rad2Deg, Axis(driveAxis));
                    break;
                case ArticulationJointType.SphericalJoint:
                    transform.localRotation = restRot * Quaternion.Euler(pos[0] * Mathf.Rad2Deg, pos[1] * Mathf.Rad2Deg, pos[2] * Mathf.Rad2Deg);
                    break;
            }
        }

        // Each degree of freedom follows its drive, a spring toward the target solved implicitly,
        // plus the joint force set since the last step, within the drive's force and position limits.
        internal void Step(float dt)
        {
            // Each joint coordinate moves here as a lone mass on its drive's spring, using only
            // this body's mass, with no gravity or contacts, whereas Unity solves the whole
            // articulation in PhysX.
            int n = dofCount;
            if (n == 0 || !isActiveAndEnabled) return;
            Rest();
            float scale = jointType == ArticulationJointType.PrismaticJoint ? 1f : Mathf.Rad2Deg;
            for (int i = 0; i < n; i++)
            {
                int a = n == 1 ? driveAxis : i;
                var d = a == 0 ? x : a == 1 ? y : z;
                float p = pos[i] * scale, v = vel[i] * scale, f = force[i], m = Mathf.Max(mass, 1e-4f);
                float c = d.damping + jointFriction;
                float nv = (v + dt * (d.stiffness * (d.target - p) + f) / m) / (1f + dt * c / m + dt * dt * d.stiffness / m);
                float drive = m * (nv - v) / dt - f;
                if (Mathf.Abs(drive) > d.forceLimit) nv = v + dt * (Mathf.Clamp(drive, -d.forceLimit, d.forceLimit) + f) / m;
                float np = p + nv * dt;
                if (d.lowerLimit < d.upperLimit && (np < d.lowerLimit || np > d.upperLimit))
                {
                    np = Mathf.Clamp(np, d.lowerLimit, d.upperLimit);
                    nv = 0f;
                }
                pos[i] = np / scale;
                vel[i] = nv / scale;
                force[i] = 0f;
            }
            Pose();
        }

        // The body's world velocities, from how far it moved in the step.
        internal void Track(float dt)
        {
            var p = transform.position;
            var r = transform.rotation;
            if (tracked && dt > 0f)
            {
                velocity = (p - lastPos) / dt;
                (r * Quaternion.Inverse(lastRot)).ToAngleAxis(out float angle, out Vector3 axis);
                angularVelocity = axis * (angle * Mathf.Deg2Rad / dt);
            }
            else velocity = angularVelocity = Vector3.zero;
            tracked = true;
            lastPos = p;
            lastRot = r;
            float e = 0.5f * (velocity.sqrMagnitude + angularVelocity.sqrMagnitude);
            for (int i = 0; i < 3; i++) e += 0.5f * vel[i] * vel[i];
            stillSteps = e < Physics.sleepThreshold ? stillSteps + 1 : 0;
        }
    }
}
