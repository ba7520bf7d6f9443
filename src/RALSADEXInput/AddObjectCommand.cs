using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RALSADEXInput
{
    public abstract class AddObjectCommand<T> : AssetBundleCommand<T>
        where T : UnityEngine.Object
    {
        protected abstract void InitObject();
        protected sealed override IEnumerator LoadBundle(AssetBundle bundle)
        {
            // Only the first asset of type T in the bundle is kept.
            AssetBundleRequest abr = bundle.LoadAllAssetsAsync<T>();

            // Wait for the bundle to load asynchronously.
            yield return abr;

            // If this is the first time loading this object,
            // register it with PhysX and re-initialize the Object.
            obj = (T)abr.allAssets[0];
            // Runs on the loaded asset, not on a clone, before the base class caches it.
            InitObject();
        }
    }
}
