// Stands in for Edy's Vehicle Physics' controller: a vehicle that, when stepped, moves under its throttle, brake and steering.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public enum UpdateRate { OnFixedUpdate }

        public enum PositionMode { Fast }

        public float maxSpeedForward;
        public float maxSpeedReverse;
        public UpdateRate wheelUpdateRate;
        public PositionMode wheelPositionMode;
        // The inputs, idle until set: throttle -1 (reverse) to 1, brake 0 to 1, steer -1 (left) to 1.
        public float throttleInput;
        public float brakeInput;
        public float steerInput;
        public float maxSteerAngle = 35f;
        public float acceleration = 5f;
        public float wheelbase = 2.5f;
        private float speed;

        // The project steps the vehicle itself, once a physics step.
        public void DoUpdate()
        {
            var body = GetComponentInParent<Rigidbody>();
            bool moved = body != null && !body.isKinematic;
            var t = moved ? body.transform : transform;
            float dt = Time.fixedDeltaTime;
            if (moved) speed = Vector3.Dot(body.velocity, t.forward);
            float goal = (throttleInput >= 0f ? maxSpeedForward : maxSpeedReverse) * throttleInput * (1f - Mathf.Clamp01(brakeInput));
            speed = Mathf.MoveTowards(speed, goal, acceleration * (1f + Mathf.Clamp01(brakeInput)) * dt);
            float yaw = speed / wheelbase * Mathf.Tan(Mathf.Clamp(steerInput, -1f, 1f) * maxSteerAngle * Mathf.Deg2Rad) * Mathf.Rad2Deg;
            t.rotation = Quaternion.AngleAxis(yaw * dt, t.up) * t.rotation;
            if (moved) body.velocity = t.forward * speed + Vector3.Project(body.velocity, t.up);
            else t.position += t.forward * (speed * dt);
        }
    }
}
