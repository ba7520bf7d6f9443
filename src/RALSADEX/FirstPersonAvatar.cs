/*
 * Drives a first-person avatar from keyboard and mouse axes. Init sets the CharacterController's
 * shape and the movement and look speeds. While the component is enabled, Step is subscribed to
 * NetworkManager.onSimulatePhysics, so input is read once per physics tick. Yaw turns the whole
 * body, so movement follows it; pitch turns only the ImageSensor and is clamped.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace RALSADEX
{
    [RequireComponent(typeof(CharacterController))]
    public class FirstPersonAvatar : AvatarBase
    {
        [SerializeField] CharacterController characterController;

        // Private variables.
        private float rotationX;
        private float moveSpeed;
        private float lookSpeed;
        private float lookXLimit;

        /// <summary>
        /// Call this before the first physics tick, because Step reads the speeds and limit it
        /// stores.
        /// </summary>
        public void Init(float height, float cameraHeight, float radius, float slopeLimit, bool detectCollisions,
            float moveSpeed, float lookSpeed, float lookXLimit)
        {
            // The sensor sits at half the given camera height, e.g. cameraHeight 1.6 puts it at
            // local y 0.8.
            ImageSensor.transform.localPosition = new Vector3(0, cameraHeight / 2, 0);
            characterController.detectCollisions = detectCollisions;
            characterController.height = height;
            characterController.radius = radius;
            // The skin width follows the radius, e.g. radius 0.5 gives 0.05.
            characterController.skinWidth = radius * 0.1f;
            characterController.slopeLimit = slopeLimit;
            this.moveSpeed = moveSpeed;
            this.lookSpeed = lookSpeed;
            this.lookXLimit = lookXLimit;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Subscribing here and removing in OnDisable stops a disabled avatar from moving and
            // stops the handler from being added twice.
            NetworkManager.onSimulatePhysics += Step;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            NetworkManager.onSimulatePhysics -= Step;
        }

        private void Step()
        {
            // Move.
            characterController.Move((transform.forward * moveSpeed * Input.GetAxis("Vertical") +
                                      transform.right * moveSpeed * Input.GetAxis("Horizontal")) *
                                     Time.fixedDeltaTime);

            // Vertical rotation.
            rotationX += -Input.GetAxis("Mouse Y") * lookSpeed * Time.fixedDeltaTime;
            // Pitch builds up across ticks and is clamped to ±lookXLimit, e.g. with a limit of 45
            // an accumulated 50 becomes 45.
            rotationX = Mathf.Clamp(rotationX, -lookXLimit, lookXLimit);
            // The rotation is rebuilt from the stored pitch each tick rather than added onto,
            // which keeps the clamp exact.
            ImageSensor.transform.localRotation = Quaternion.Euler(rotationX, 0, 0);

            // Horizontal rotation.
            transform.rotation *= Quaternion.Euler(0, Input.GetAxis("Mouse X") * lookSpeed * Time.fixedDeltaTime, 0);
        }
    }
}
