/*
 * Animates a wheelchair's wheels from their WheelColliders and holds its heading steady. DoUpdate
 * turns each wheel's caliper and mesh. Whenever the chair is steering, it takes the current yaw as
 * the target heading, and it always forces the rigidbody to that yaw.
 */
using System;
using UnityEngine;

namespace RALSADEX.Replicant
{
    public class WheelchairReplicant : MonoBehaviour
    {
        private const float PI_2 = Mathf.PI * 2f;

        /// <summary>
        /// Visual state of one wheel: the caliper follows the collider's steer angle, and the mesh
        /// spins by the angle accumulated from the collider's rpm.
        /// </summary>
        [Serializable]
        public class Wheel
        {
            public WheelCollider collider;
            [SerializeField] private Transform caliper;
            [SerializeField] private MeshRenderer wheel;

            private float angularVelocity;
            private float angularPosition;

            public void Update()
            {
                caliper.localRotation = Quaternion.Euler(0, collider.steerAngle, 0);
                // Angle turned in one fixed step, in radians. Example: 60 rpm with a
                // fixedDeltaTime of 0.02 gives 60 * 2π * 0.02 / 60 ≈ 0.126.
                angularVelocity = (collider.rpm * PI_2 * Time.fixedDeltaTime) / 60f;
                // The modulo keeps the angle within one turn. With negative rpm, C#'s % keeps the
                // sign, so the result lies between -2π and 0.
                angularPosition = (angularPosition + angularVelocity) % PI_2;
                wheel.transform.localRotation = Quaternion.Euler(angularPosition * Mathf.Rad2Deg, 0, 0);
            }
        }

        public Rigidbody rbody;

        [Header("Wheels")]
        public Wheel leftFrontWheel;
        public Wheel leftRearWheel;
        public Wheel rightFrontWheel;
        public Wheel rightRearWheel;

        [Header("Body Parts")]
        public Transform head;
        public Transform leftHand;
        public Transform rightHand;
        public Transform[] bodyParts;

        [Header("IK Targets")]
        public Transform lookAtTarget;
        public Transform leftHandTarget;
        public Transform rightHandTarget;

        [Header("Travel Targets")]
        public float targetRotation;

        [HideInInspector] public Vector3 initialLookAtTarget;
        [HideInInspector] public Vector3 initialLeftHandTarget;
        [HideInInspector] public Vector3 initialRightHandTarget;

        private void OnEnable()
        {
            // Lowers the center of mass to 0.1 on local Y.
            rbody.centerOfMass = new Vector3(0f, 0.1f, 0f);
            // The starting IK target positions are stored in local space.
            initialLookAtTarget = lookAtTarget.localPosition;
            initialLeftHandTarget = leftHandTarget.localPosition;
            initialRightHandTarget = rightHandTarget.localPosition;
        }

        public void DoUpdate()
        {
            leftFrontWheel.Update();
            leftRearWheel.Update();
            rightFrontWheel.Update();
            rightRearWheel.Update();
            // While steering, the target follows the current yaw. Otherwise the last yaw is kept,
            // so the heading stays locked when the wheels are straight and the rear torques are
            // equal.
            if (IsSteering())
                targetRotation = transform.rotation.eulerAngles.y;
            // NOTE: Setting the rotation will override other forces.
            rbody.MoveRotation(Quaternion.Euler(0, targetRotation, 0));
        }

        /// <summary>
        /// Counts as steering if either front wheel has a non-zero steer angle or the rear motor
        /// torques differ.
        /// </summary>
        private bool IsSteering()
        {
            return Mathf.Abs(leftFrontWheel.collider.steerAngle) > Mathf.Epsilon ||
                   Mathf.Abs(rightFrontWheel.collider.steerAngle) > Mathf.Epsilon ||
                   Mathf.Abs(leftRearWheel.collider.motorTorque - rightRearWheel.collider.motorTorque) > Mathf.Epsilon;
        }
    }
}
