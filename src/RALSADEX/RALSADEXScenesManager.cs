using System.Linq;
using System.Collections;
using System.Collections.Generic;
using RALSADEXInput;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.PostProcessing;
using System;

namespace RALSADEX
{
    /// <summary>
    /// A Singleton to handle and track loading and switching between 3D scenes.
    /// </summary>
    public class RALSADEXScenesManager : Singleton<RALSADEXScenesManager>
    {
        public const string BOUNDS_TAG = "StreamedSceneBounds";

        /// <summary>
        /// Static, so it outlives manager instances; every scene loaded here is unloaded before the
        /// next load.
        /// </summary>
        private static Queue<string> loadedScenes = new Queue<string>();

        /// <summary> Called before scene is unloaded. </summary>
        public Action onEarlyUnloadScenes;

        public static GameObject[] roof;

        // For some reason when FindObjectsOfType<Collider>(); is called, it doesn't find the collider on the skybox. This is a failsafe.
        public static Collider[] sceneColliders;
        
        public PhysicMaterial floorPhysicMaterial;
        
        private struct SceneData
        {
            public string name;
            public string url;
        }
        
        private SceneData sceneData;

        /// <summary>Loads a 3D scene.</summary>
        public IEnumerator LoadScene(string name, string url, string scene, Action<string> onLoaded)
        {
            // Callback still fires with null so callers waiting on it are not left hanging.
            if (scene == null)
            {
                SendLogMessages.LogError("Tried to load null scene.", GetType());
                onLoaded?.Invoke(scene);
                yield break;
            }

            sceneData = new SceneData
            {
                name = name,
                url = url
            };

            if (SimulationManager.Instance != null && SimulationManager.Instance.sceneRoot != null)
            {
                // Cached objects are destroyed before the scene unload, while they still exist.
                SimulationManager.Instance.sceneRoot.ClearAllCaches();
            }

            if (floorPhysicMaterial != null)
            {
                UnityEngine.Object.Destroy(floorPhysicMaterial);
            }
            
            // Raised before unloading so listeners can act while the old scene is still present.
            onEarlyUnloadScenes?.Invoke();

            // Unload all scenes.
            while (loadedScenes.Count > 0)
            {
                yield return SceneManager.UnloadSceneAsync(loadedScenes.Dequeue(), UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
            }

            // Unload all asset bundles except for the currently loaded scene.
            var unloadThese = AssetBundleCommand<string>.cache.Keys.ToArray();
            foreach (var s in unloadThese)
            {
                // The bundle named for the new scene is kept so it needn't be reloaded.
                if (s == name)
                {
                    continue;
                }
                AssetBundleCommand<string>.UnloadAssetBundle(s);
            }
            
            // Unload unused in-scene assets.
            Resources.UnloadUnusedAssets();

            // Load the scene.
            loadedScenes.Enqueue(scene);
            yield return SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);

            LightManager.Instance.Initialize();
            
            // Set the lights to the default shadow strength.
            LightManager.Instance.SetLights(LightManager.SHADOW_STRENGTH);
            
            roof = GameObject.FindGameObjectsWithTag("roof");

            // Gathered after the load finishes so it covers the new scene's colliders.
            sceneColliders = UnityEngine.Object.FindObjectsOfType<Collider>();
            onLoaded?.Invoke(scene);
        }

        public void SendSceneData(Google.FlatBuffers.FlatBufferBuilder fbb)
        {
            var _name = fbb.CreateString(sceneData.name);
            var _url = fbb.CreateString(sceneData.url);
            FBOutput.Scene.FinishSceneBuffer(fbb, FBOutput.Scene.CreateScene(fbb, _name, _url));
        }
    }
}
