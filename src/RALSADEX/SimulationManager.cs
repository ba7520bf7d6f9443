using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace RALSADEX
{
    /// <summary>
    /// The scene's manager: it holds the scene root of the cached objects and the post-process
    /// volume, and it runs the coroutines of commands, which aren't components.
    /// </summary>
    public class SimulationManager : MonoBehaviour
    {
        public static SimulationManager Instance { get; private set; }

        public ProcGenSceneRoot sceneRoot;
        public PostProcessVolume postProcessVolume;

        private void Awake()
        {
            Instance = this;
            postProcessVolume = GetComponent<PostProcessVolume>();
        }
    }
}
