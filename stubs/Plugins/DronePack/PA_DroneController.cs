// Stands in for PA Drone Pack's controller: a drone that hovers while its motor runs and moves under its lift, drive and turn inputs.
using UnityEngine;

namespace PA_DronePack
{
    public class PA_DroneController : MonoBehaviour
    {
        public float forwardSpeed;
        public float backwardSpeed;
        public float rightSpeed;
        public float leftSpeed;
        public float riseSpeed;
        public float lowerSpeed;
        public float acceleration;
        public float deceleration;
        public float stability;
        public float turnSensitivty;
        public bool motorOn = true;
        public Vector3 startPosition;
        // The inputs, -1 to 1; each holds until it is set again.
        private float drive, lift, turn;

        public void DriveInput(float input) => drive = Mathf.Clamp(input, -1f, 1f);
        public void LiftInput(float input) => lift = Mathf.Clamp(input, -1f, 1f);
        public void TurnInput(float input) => turn = Mathf.Clamp(input, -1f, 1f);

        private void FixedUpdate()
        {
            var body = GetComponentInParent<Rigidbody>();
            if (body == null || body.isKinematic) return;
            // With the motor off the drone falls.
            body.useGravity = !motorOn;
            if (!motorOn) return;
            var t = body.transform;
            var heading = Quaternion.Euler(0f, t.eulerAngles.y, 0f);
            var goal = heading * Vector3.forward * (drive * (drive > 0f ? forwardSpeed : backwardSpeed))
                + Vector3.up * (lift * (lift > 0f ? riseSpeed : lowerSpeed));
            body.velocity = Vector3.Lerp(body.velocity, goal, drive != 0f || lift != 0f ? acceleration : deceleration);
            body.angularVelocity = Vector3.up * (turn * turnSensitivty);
            // Stability levels the drone toward upright.
            t.rotation = Quaternion.Slerp(t.rotation, heading, stability);
        }
    }
}
