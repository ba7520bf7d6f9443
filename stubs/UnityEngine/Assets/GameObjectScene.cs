// Stands in for the engine: the scene a GameObject belongs to.
namespace UnityEngine
{
    public sealed partial class GameObject
    {
        /// <summary>The scene of a root object: the active one when it was made; a child is in its root's scene.</summary>
        internal int sceneHandle = SceneManagement.SceneManager.activeHandle;

        public SceneManagement.Scene scene => isAsset ? default : new SceneManagement.Scene(transform.root.gameObject.sceneHandle);
    }
}
