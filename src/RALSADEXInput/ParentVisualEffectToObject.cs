using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Parent the effect to an object.
    /// </summary>
    public class ParentVisualEffectToObject : AdjustVisualEffectCommand
    {
        // The ID of the parent object.
        public int object_id;

        /// <summary>
        /// Parents the effect to a cached scene object by ID.
        /// </summary>
        protected override void DoVisualEffect(Transform tr)
        {
            bool found;
            CachedObjectBase co = SimulationManager.Instance.sceneRoot.GetCachedObject(object_id, out found);
            // When the object is not cached, the error is logged and the effect keeps its current
            // parent.
            if (!found)
            {
                SendLogMessages.LogError("Could not find parent object in cache with ID: " + object_id,
                    this.GetType());
                return;
            }

            tr.parent = co.go.transform;
        }
    }
}
