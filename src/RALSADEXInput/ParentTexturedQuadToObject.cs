using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Parent the textured quad to an object.
    /// </summary>
    public class ParentTexturedQuadToObject : AdjustTexturedQuadCommand
    {
        // The ID of the parent object.
        public int object_id;

        /// <summary>
        /// Parents the quad to a cached scene object by ID.
        /// </summary>
        protected override void DoTexturedQuad(MeshRenderer mr)
        {
            bool found;
            CachedObjectBase co = SimulationManager.Instance.sceneRoot.GetCachedObject(object_id, out found);
            // When the object is not cached, the error is logged and the quad keeps its current
            // parent.
            if (!found)
            {
                SendLogMessages.LogError("Could not find parent object in cache with ID: " + object_id,
                    this.GetType());
                return;
            }

            // Setting parent this way keeps the quad's world position, rotation and scale.
            mr.transform.parent = co.go.transform;
        }
    }
}
