// Stands in for the engine: scenes, their root objects, and additive loading of the scenes of loaded asset bundles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
    public enum UnloadSceneOptions { None = 0, UnloadAllEmbeddedSceneObjects = 1 }

    public struct Scene
    {
        internal Scene(int handle) => this.handle = handle;

        public int handle { get; }
        public string name
        {
            get => Data?.name;
            set { if (Data != null) Data.name = value; }
        }
        public string path => Data?.path;
        public bool isLoaded => Data != null;
        public bool IsValid() => Data != null;

        public GameObject[] GetRootGameObjects()
        {
            if (!IsValid()) throw new ArgumentException("The scene is invalid.");
            int h = handle;
            return GameObject.all.Where(g => g.transform.parent == null && g.sceneHandle == h && g).ToArray();
        }

        private SceneManager.SceneData Data => SceneManager.Get(handle);
    }

    public static class SceneManager
    {
        internal sealed class SceneData
        {
            internal int handle;
            internal string name, path;
        }

        // The build's first scene, which the host fills (and may name: Scene.name is settable).
        private static readonly List<SceneData> scenes = new List<SceneData> { new SceneData { handle = 1, name = "", path = "" } };
        private static int nextHandle = 2;
        private static SceneData active = scenes[0];

        internal static int activeHandle => active.handle;
        internal static SceneData Get(int handle) => scenes.FirstOrDefault(s => s.handle == handle);

        public static Scene GetActiveScene() => new Scene(active.handle);

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= scenes.Count) throw new ArgumentException("Index out of range: " + index);
            return new Scene(scenes[index].handle);
        }

        public static Scene GetSceneByName(string name) => new Scene(scenes.FirstOrDefault(s => s.name == name)?.handle ?? 0);
        public static Scene GetSceneByPath(string scenePath) => new Scene(scenes.FirstOrDefault(s => s.path == scenePath)?.handle ?? 0);

        public static bool SetActiveScene(Scene scene)
        {
            active = Get(scene.handle) ?? throw new ArgumentException("SceneManager.SetActiveScene failed; the scene is not loaded.");
            return true;
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go == null || !scene.IsValid()) throw new ArgumentException("The GameObject or the scene is invalid.");
            if (go.transform.parent != null) throw new ArgumentException("Gameobject is not a root in a scene");
            go.sceneHandle = scene.handle;
        }

        /// <summary>Builds a scene of a loaded bundle (by name or path) beside the loaded ones.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // Single mode throws here, where Unity supports it and unloads the scenes already
            // loaded.
            if (mode != LoadSceneMode.Additive) throw new NotSupportedException("The stand-in loads scenes additively only.");
            var json = AssetBundle.FindScene(sceneName, out var bundle);
            if (json == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var data = new SceneData { handle = nextHandle++, name = AssetBundle.SceneName(json), path = AssetBundle.ScenePath(json) };
            scenes.Add(data);
            bundle.BuildScene(json, data.handle);
            var op = new AsyncOperation();
            // The scene is built and the operation is done before this returns, so completed
            // handlers run at once; in Unity the load finishes on a later frame.
            op.Complete();
            return op;
        }

        /// <summary>Destroys the scene's objects at the end of this frame; the operation is done on the next.</summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName, UnloadSceneOptions options)
        {
            var data = scenes.FirstOrDefault(s => s.name == sceneName || s.path == sceneName);
            if (data == null || scenes.Count == 1) return null;
            foreach (var go in new Scene(data.handle).GetRootGameObjects()) Object.Destroy(go);
            scenes.Remove(data);
            if (active == data) active = scenes[0];
            return new NextFrameOperation();
        }

        private sealed class NextFrameOperation : AsyncOperation
        {
            private readonly int frame = Time.frameCount;
            internal override bool IsDoneNow() => Time.frameCount > frame;
        }
    }
}
