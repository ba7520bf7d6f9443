/*
 * Drives a vehicle controller from the simulation's step events. Awake finds the controller among
 * the object's children and hooks its update to two step sources, and OnDestroy unhooks both.
 */
using EVP;
using RALSADEXInput;
using UnityEngine;

namespace RALSADEX.Vehicles
{
    public class Vehicle : MonoBehaviour
    {
        private VehicleController vehicleController;

        private void Awake()
        {
            this.vehicleController = this.GetComponentInChildren<VehicleController>();
            // The controller updates on both network physics steps and manual StepPhysics steps.
            NetworkManager.onSimulatePhysics += this.vehicleController.DoUpdate;
            StepPhysics.onStep += this.vehicleController.DoUpdate;
        }

        private void OnDestroy()
        {
            NetworkManager.onSimulatePhysics -= this.vehicleController.DoUpdate;
            StepPhysics.onStep -= this.vehicleController.DoUpdate;
        }
    }
}
