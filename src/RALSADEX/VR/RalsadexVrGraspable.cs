/*
 * Tags a graspable game object with the id of its cached object, which Init copies once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RALSADEX.VR {
    public class RalsadexVrGraspable : MonoBehaviour {
        [HideInInspector]
        public int objectID;
        public void Init(CachedObjectBase co) {
            objectID = co.id;
        }
    }
}
