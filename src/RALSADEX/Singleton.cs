/*
 * A lazily created MonoBehaviour singleton. The first read of Instance builds a new GameObject
 * named after the type, puts it under the scene root when one exists, and adds the component.
 */
using UnityEngine;

namespace RALSADEX
{
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    var container = new GameObject();
                    if (SimulationManager.Instance.sceneRoot != null)
                    {
                        container.transform.parent = SimulationManager.Instance.sceneRoot.transform;
                    }
                    container.name = typeof(T).ToString();
                    instance = container.AddComponent<T>();
                }
                return instance;
            }
        }

        /// <summary>
        /// Clearing the field lets the next Instance read build a fresh container after this one is
        /// disabled.
        /// </summary>
        protected virtual void OnDisable()
        {
            instance = null;
        }
    }
}
