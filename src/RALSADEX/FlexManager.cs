/*
 * Singleton that keeps Flex containers by integer key and actors by GameObject. It steps every
 * container whenever a physics step is triggered, either by local input or by the network. It
 * drops an actor's entry when its scene object is destroyed. The subscriptions exist only between
 * OnEnable and OnDisable.
 */
using NVIDIA.Flex;
using System.Collections.Generic;
using UnityEngine;


namespace RALSADEX
{
    public class FlexManager : Singleton<FlexManager> 
    {
        public static bool disableParticleData = false;

        public Dictionary<int, FlexContainer> containers = new Dictionary<int, FlexContainer>();
        public Dictionary<GameObject, FlexActor> actors = new Dictionary<GameObject, FlexActor>();
        protected override void OnDisable()
        {
            base.OnDisable();

            RALSADEXInput.StepPhysics.onStep -= Simulate;
            NetworkManager.onSimulatePhysics -= Simulate;

            // This check lets disabling proceed when the simulation manager instance is already
            // null.
            if (SimulationManager.Instance != null)
                SimulationManager.Instance.sceneRoot.onDestroyObject -= RemoveCachedFlexActor;
        }

        private void OnEnable()
        {
            RALSADEXInput.StepPhysics.onStep += Simulate;
            NetworkManager.onSimulatePhysics += Simulate;
            SimulationManager.Instance.sceneRoot.onDestroyObject += RemoveCachedFlexActor;
        }

        private void Simulate()
        {
            foreach (FlexContainer c in containers.Values)
                c.Simulate();
        }

        private void RemoveCachedFlexActor(GameObject go, int id)
        {
            if (!actors.ContainsKey(go))
                return;

            actors.Remove(go);
        }

        public void CacheFlexActor(GameObject go, FlexActor actor)
        {
            // A duplicate is logged and ignored, so the first actor registered for an object is
            // kept.
            if(actors.ContainsKey(go))
            {
                RALSADEXInput.SendLogMessages.LogError("Object " + go.name + " is already cached.", GetType());
                return;
            }

            actors.Add(go, actor);
        }

        /// <summary>
        /// The order is fixed: destroy the actor, run the optional callback, rebuild the kept
        /// asset, then create the actor again from it.
        /// </summary>
        public static void RebuildActor(CachedObject co, FlexActor actor, System.Action onDestroy = null)
        {
            // Keep the asset: it's attached to other structures and outlives the actor's destruction.
            FlexAsset tempAsset = actor.asset;

            actor.DestroyActor();
            onDestroy?.Invoke();

            // We dont have to re-cache it because we kept a reference to it
            tempAsset.Rebuild();

            actor.CreateActor();
        }
    }

}
