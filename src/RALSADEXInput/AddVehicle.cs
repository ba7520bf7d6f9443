/*
 * Loads a vehicle prefab from an asset bundle and configures its VehicleController and a Vehicle
 * component once, when the bundle is first loaded. Each command then places its instance, strips
 * "(Clone)" from the name, parents it under the scene root and registers it as a CachedVehicle
 * under id.
 */
using RALSADEX;
using RALSADEX.Vehicles;
using UnityEngine;

namespace RALSADEXInput
{
    public class AddVehicle : AddObjectCommand<GameObject>
    {
        public int id;
        public Vector3 position = Vector3.zero;

        /// <summary>
        /// The initial rotation as euler angles.
        /// </summary>
        public Vector3 rotation = Vector3.zero;

        /// <summary>
        /// The max speed that the vehicle can go forward.
        /// </summary>
        public float forward_speed = 30;
        /// <summary>
        /// The max speed that the vehicle can go backward.
        /// </summary>
        public float reverse_speed = 12;

        /// <summary>
        /// Runs on the cached prefab only during the first load of a name, so later commands for
        /// the same name reuse those speeds and ignore their own.
        /// </summary>
        protected override void InitObject()
        {
            var vehicle = obj.GetComponent<EVP.VehicleController>();

            vehicle.maxSpeedForward = forward_speed;
            vehicle.maxSpeedReverse = reverse_speed;

            vehicle.wheelUpdateRate = EVP.VehicleController.UpdateRate.OnFixedUpdate;
            vehicle.wheelPositionMode = EVP.VehicleController.PositionMode.Fast;
            
            obj.AddComponent<Vehicle>();
        }

        protected sealed override GameObject Instanitate()
        {
            return UnityEngine.Object.Instantiate(cache[name].obj);
        }

        protected sealed override void End(GameObject obj)
        {
            // A failed load only logs and finishes.
            if (obj == null)
            {
                SendLogMessages.LogError("Tried to create null object.", GetType());
                isDone = true;
                return;
            }
            obj.transform.position = position;
            obj.transform.eulerAngles = rotation;
            obj.name = obj.name.Replace("(Clone)", "");
            // Setting parent keeps the world pose just assigned.
            obj.transform.parent = SimulationManager.Instance.sceneRoot.transform;


            var cachedVehicle  = new CachedVehicle(obj, id);

            SimulationManager.Instance.sceneRoot.CacheVehicle(cachedVehicle);

            isDone = true;
        }
    }
}
