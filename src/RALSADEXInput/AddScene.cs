using System;
using RALSADEX;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RALSADEXInput
{
    /// <summary>
    /// Download and add an empty scene to the current scene.
    /// </summary>
    public class AddScene : AssetBundleCommand<string>
    {
        /// <summary>
        /// Name of the legacy root object created after each scene load.
        /// </summary>
        private const string SCENE_ROOT = "SceneRoot";

        /// <summary>
        /// If true, all mesh colliders will be convex.
        /// This is required for rigidbody mass to be applied.
        /// </summary>
        public bool convexify;

        /// <summary>
        /// Get the name of the scene from the asset bundle.
        /// </summary>

        protected override System.Collections.IEnumerator LoadBundle(AssetBundle bundle)
        {
            // Get the single scene in the asset bundle.
            obj = bundle.GetAllScenePaths()[0];
            // obj is already set here. Yielding null only waits one frame.
            yield return null;
        }

        protected override void End(string obj)
        {
            // Scene loading is asynchronous, so isDone is set in OnLoaded, not here.
            RALSADEXScenesManager.Instance.StartCoroutine(
                RALSADEXScenesManager.Instance.LoadScene(name, url, obj, OnLoaded));
        }

        protected override string Instanitate()
        {
            // Scenes are not cloned. The cached value is the scene path itself.
            return cache[name].obj;
        }

        /// <summary>
        /// When the scene loads, add a `ProcGenSceneRoot` to the scene.
        /// </summary>
        /// <param name="scene">The loaded scene.</param>
        private void OnLoaded(string scene)
        {
            // A null scene path finishes the command without changing anything.
            if (scene == null)
            {
                isDone = true;
                return;
            }

            // Making the scene active first means the new root object and the skybox change belong
            // to it.
            SceneManager.SetActiveScene(SceneManager.GetSceneByPath(scene));

            // Some Unity built-in skyboxes use a shader that can't be setup in asset bundles.
            if (RenderSettings.skybox != null)
                RenderSettings.skybox.shader = Shader.Find("Skybox/Cubemap");

            // Add the root ProcGenSceneRoot component for legacy support.
            ProcGenSceneRoot sceneRoot = new GameObject().AddComponent<ProcGenSceneRoot>();
            sceneRoot.name = SCENE_ROOT;

            // Find all of the scene boundaries.
            GameObject[] bounds = GameObject.FindGameObjectsWithTag("StreamedSceneBounds");
            // Every tagged bounds object needs a BoxCollider, and i becomes the EnvData ID. X and
            // Z come from the collider centre, Y from the transform: centre (2,1,3) on a transform
            // at y 0 gives (2,0,3).
            for (int i = 0; i < bounds.Length; ++i)
            {
                var asBoxCollider = bounds[i].GetComponent<BoxCollider>();
                Vector3 pos = new Vector3(asBoxCollider.bounds.center.x, bounds[i].transform.position.y, asBoxCollider.bounds.center.z);
                sceneRoot.envData.Add(new EnvData(i, pos, asBoxCollider.bounds.size));
            }
            if (convexify)
            {
                // FindObjectsOfType searches all loaded scenes, not only the new one.
                var children = UnityEngine.Object.FindObjectsOfType<MeshCollider>();
                foreach (var child in children)
                {
                    child.convex = true;
                }
            }
            isDone = true;
        }
    }
}
