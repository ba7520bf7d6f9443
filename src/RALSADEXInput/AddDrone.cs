/*
 * Spawns a drone by cloning a cached asset-bundle prefab, copies this command's speed and handling
 * fields onto its PA_DroneController, and sets its lights. It then places the drone in the scene
 * root and caches it with the given id.
 */
using PA_DronePack;
using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    public class AddDrone : AddObjectCommand<GameObject>
    {
        public int id;

        public Vector3 position  = Vector3.zero;
        public Vector3 rotation  = Vector3.zero;

        public float forward_speed  = 7;
        public float backward_speed = 5;
        public float right_speed    = 5;
        public float left_speed     = 5;
        public float rise_speed     = 5;
        public float drop_speed     = 5;

        public float acceleration   = 0.3f;
        public float deceleration   = 0.2f;
        public float stability      = 0.1f;
        public float turn_sensitivity = 2;

        public bool motor_on = true;
        public bool enable_lights;

        protected override void InitObject()
        {
            // obj is the instance the base command holds; the controller is assumed to be on the
            // root object.
            PA_DroneController controller = obj.GetComponent<PA_DroneController>();

            controller.forwardSpeed = forward_speed;
            controller.backwardSpeed = backward_speed;
            controller.leftSpeed = left_speed;
            controller.rightSpeed = right_speed;
            controller.riseSpeed = rise_speed;
            // drop_speed is written to the controller's lowerSpeed.
            controller.lowerSpeed = drop_speed;

            controller.acceleration = acceleration;
            controller.deceleration = deceleration;
            controller.stability = stability;
            controller.turnSensitivty = turn_sensitivity;

            // The controller's start position is set to the same position that End gives the
            // transform.
            controller.startPosition = position;
            controller.motorOn = motor_on;

            // All child lights are set together, all on or all off, by enable_lights.
            foreach (Light light in obj.GetComponentsInChildren<Light>())
            {
                if (enable_lights)
                {
                    light.enabled = true;
                }
                else
                {
                    light.enabled = false;
                }
            }
        }

        protected sealed override GameObject Instanitate()
        {
            // Clones the cached prefab stored under this command's name, so the cached asset
            // itself is left untouched.
            return UnityEngine.Object.Instantiate(AssetBundleCommand<GameObject>.cache[name].obj);
        }

        protected sealed override void End(GameObject obj)
        {
            // A null object is logged and the command is still marked done, so it does not stay
            // pending.
            if (obj == null)
            {
                SendLogMessages.LogError("Tried to create null object.", GetType());

                isDone = true;
                return;
            }

            obj.transform.position = position;
            obj.transform.eulerAngles = rotation;
            // Strips Unity's "(Clone)" suffix so the object keeps the asset's name.
            obj.name = obj.name.Replace("(Clone)", "");
            obj.transform.parent = SimulationManager.Instance.sceneRoot.transform;

            CachedDrone drone = new CachedDrone(obj, id);
            SimulationManager.Instance.sceneRoot.CacheDrone(drone);

            isDone = true;
        }

    }
}
