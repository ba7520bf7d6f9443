/*
 * Shared path for the humanoid add commands: it clones the cached prefab, places and renames it
 * under the scene root, and lets the subclass adjust it in EndHumanoid. It then wraps the object
 * in a T carrying the id and caches it.
 */
using System;
using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    public abstract class AddHumanoidCommand<T> : AddObjectCommand<GameObject> where T : CachedHumanoid
    {
        public int id;

        public Vector3 position = Vector3.zero;
        public Vector3 rotation = Vector3.zero;

        protected abstract void EndHumanoid(GameObject obj);

        protected sealed override GameObject Instanitate()
        {
            return UnityEngine.Object.Instantiate(AssetBundleCommand<GameObject>.cache[name].obj);
        }

        protected sealed override void InitObject()
        { }

        protected sealed override void End(GameObject obj)
        {
            if (obj == null)
            {
                SendLogMessages.LogError("Tried to create null object.", GetType());

                isDone = true;
                return;
            }

            obj.transform.position = position;
            obj.transform.eulerAngles = rotation;
            obj.name = obj.name.Replace("(Clone)", "");
            obj.transform.parent = SimulationManager.Instance.sceneRoot.transform;

            // Runs after placement and before caching, so subclass changes are already on the
            // object when it is cached.
            EndHumanoid(obj);

            // T needs a constructor taking (GameObject, int); otherwise Activator.CreateInstance
            // throws.
            T humanoid = Activator.CreateInstance(typeof(T), new object[] { obj, id }) as T;
            SimulationManager.Instance.sceneRoot.CacheHumanoid(humanoid);

            isDone = true;
        }
    }
}
