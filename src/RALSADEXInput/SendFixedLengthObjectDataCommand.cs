using System.Linq;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Base class for fixed-length object data output.
    /// </summary>
    /// <typeparam name="T">The type of command.</typeparam>
    public abstract class SendFixedLengthObjectDataCommand<T> : SendFixedLengthDataCommand<T> where T : SendFixedLengthObjectDataCommand<T>
    {
        /// <summary>
        /// If not empty, only send per-frame data for the given objects.
        /// </summary>
        public int[] ids = new int[0];
        /// <summary>
        /// Cached object ids.
        /// </summary>
        protected int[] objectIds;
        /// <summary>
        /// A sorted array of objects. This is determined by the order of IDs or rigidbodies in the scene,
        /// and is calculcated once when the command is enabled.
        /// </summary>
        protected CachedRigidbodyObject[] cachedObjects;

        /// <summary>
        /// Cache ids and cachedobjects arrays.
        /// </summary>
        protected sealed override void OnSubscribeBeforeSetOutput()
        {
            // With no IDs, only rigidbody objects are included, sorted by ID.
            if (ids.Length == 0)
                cachedObjects = SimulationManager.Instance.sceneRoot.GetCachedObjects().OfType<CachedRigidbodyObject>().OrderBy(co => co.id).ToArray();
            else
                cachedObjects = ids.Select(id => (CachedRigidbodyObject)SimulationManager.Instance.sceneRoot.GetCachedObject(id, out bool _)).OrderBy(co => co.id).ToArray();
            // objectIds follows the same sorted order as cachedObjects.
            objectIds = cachedObjects.Select(co => co.id).ToArray();
        }
    }
}
