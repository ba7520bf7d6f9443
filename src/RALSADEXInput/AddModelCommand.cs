using System;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Supper class for adding interactive models to the scene (objects and robots).
    /// </summary>
    public abstract class AddModelCommand : AddObjectCommand<GameObject>
    {
        public int id;

        public float scale_factor = 1f;
        public string category = "";

        /// <summary>
        /// Sometimes asset bundles are slightly off-center.
        /// The affordance points should be relative to the model's position.
        /// </summary>
        public Vector3[] affordance_points = new Vector3[0];

        /// <summary>
        /// Null means the download or load failed, so log it and finish without caching anything.
        /// </summary>
        protected override void End(GameObject obj)
        {
            if (obj == null)
            {
                SendLogMessages.LogError("Tried to create null object.", GetType());
                isDone = true;
                return;
            }

            // Set the scale factor and remove `(Clone)` from the name.
            obj.transform.localScale = new UnityEngine.Vector3(scale_factor, scale_factor, scale_factor);
            // Instantiate appends "(Clone)". Stripping it keeps the object's name equal to the
            // asset's name.
            obj.name = obj.name.Replace("(Clone)", "");

            // Make sure that the object has a Rigidbody.
            obj.GetOrAddComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;

            // Check for multiple Rigidbodies.
            // This is only legacy support for old asset bundles, where the model's urdf is NOT urdf_enabled.
            // We also assume that only robotic parts have > 1 Rigidbodies.
            RALSADEX.CachedModel cachedModel;
            // More than one Rigidbody anywhere in the hierarchy, root included, caches the model
            // as a composite object.
            if (obj.GetComponentsInChildren<Rigidbody>().Length > 1)
                cachedModel = new RALSADEX.CachedCompositeObject(obj, id, name, category, url, scale_factor);
            else
                cachedModel = new RALSADEX.CachedModel(obj, id, name, category, url, scale_factor);

            // Create the affordance points.
            // Set the unique seed based on the ID.
            var rng = new System.Random(id);
            // The generator is seeded with the model ID, so the same ID always yields the same
            // sequence of affordance object IDs.
            for (int fpId = 0; fpId < affordance_points.Length; fpId++)
            {
                int objectId = rng.Next();
                GameObject affordanceObject = new GameObject();
                affordanceObject.name = "empty_object_" + objectId;
                affordanceObject.transform.parent = cachedModel.go.transform;
                // Positions are local to the cached model's GameObject, so they follow the model's
                // offset and scale.
                affordanceObject.transform.localPosition = affordance_points[fpId];
                cachedModel.emptyObjects.Add(objectId, affordanceObject.transform);
            }
            
            RALSADEX.SimulationManager.Instance.sceneRoot.CacheModel(cachedModel);

            obj.transform.parent = RALSADEX.SimulationManager.Instance.sceneRoot.transform;
            isDone = true;
        }

        protected sealed override GameObject Instanitate()
        {
            // Returns a fresh clone of the cached prefab and leaves the cached asset itself out of
            // the scene.
            return UnityEngine.Object.Instantiate(cache[name].obj);
        }

        /// <summary>
        /// Fix the shader.
        /// </summary>

        protected sealed override void InitObject()
        {
            // Replace the shader.
            var allRenderers = obj.GetComponentsInChildren<MeshRenderer>();
            // This runs once on the loaded asset before it is cached, so every later clone shares
            // these material changes.
            foreach (var renderer in allRenderers)
            {
                foreach (var m in renderer.sharedMaterials)
                {
                    if (m == null)
                        continue;
                    // Outside the editor with legacy shaders on, the two specular shaders keep
                    // their bundled version.
                    if (!Application.isEditor && GlobalBooleanCommand<SetLegacyShaders>.Instance.value &&
                        (m.shader.name == "Standard (Specular setup)" || 
                         m.shader.name == "CGT/Standard (Specular setup) [Cull Off]"))
                        continue;
                    // Try to find the shader using the shader's name.
                    m.shader = UnityEngine.Shader.Find(m.shader.name);
                }
            }
        }
    }
}
