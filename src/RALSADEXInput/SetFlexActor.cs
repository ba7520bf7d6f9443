using NVIDIA.Flex;
using RALSADEX;
using UnityEngine;


namespace RALSADEXInput
{
    /// <summary>
    /// Base command for adding NVIDIA Flex components.
    /// </summary>
    /// <typeparam name="T">The type of actor.</typeparam>
    /// <typeparam name="U">The type of asset.</typeparam>
    public abstract class SetFlexActor<T, U> : ObjectCommand where T : FlexActor where U : FlexAsset
    {
        // If false, the particles of this object won't be drawn.
        public bool draw_particles;

        // The mass scale of the object. Higher = more inertia = kinematically "heavier"; a heavier object won't move as much as a lighter object if they both collide.
        public float mass_scale = 1f;

        protected abstract void SetActor(ref T actor, GameObject go);

        protected abstract void SetAsset(ref U asset);

        protected abstract void SetMesh(ref U asset, Mesh mesh);

        /// <summary>
        /// Assign the asset to the actor.
        /// </summary>
        protected abstract void AssignAsset(T actor, U asset, CachedObject co);

        /// <summary>
        /// Order matters: the actor is configured, then the asset is built from the mesh, rebuilt
        /// and assigned.
        /// </summary>
        protected sealed override void DoObject(CachedObject co)
        {
            var actor = co.go.GetOrAddComponent<T>();
            actor.massScale = mass_scale;
            actor.drawParticles = draw_particles;
            SetActor(ref actor, co.go);

            var asset = ScriptableObject.CreateInstance<U>();
            // Requires a MeshFilter on the object; sharedMesh is passed, not a copy.
            SetMesh(ref asset, co.go.GetComponent<MeshFilter>().sharedMesh);
            // Passes the object's local scale so the particles fit the mesh as it appears.
            asset.meshLocalScale = co.go.transform.localScale;
            SetAsset(ref asset);
            asset.Rebuild();
            AssignAsset(actor, asset, co);

            // Toggling enabled makes the actor reinitialize with the new asset.
            actor.enabled = false;
            actor.enabled = true;

            OnInitializedFlexActor(actor, co.go);
            FlexManager.Instance.CacheFlexActor(co.go, actor);
            isDone = true;
        }

        /// <summary>
        /// Called after initializing the Flex actor. Optional.
        /// </summary>
        protected virtual void OnInitializedFlexActor(T actor, GameObject go)
        {
        }

        /// <summary>
        /// Sealed so every Flex command runs only through the shared base flow.
        /// </summary>
        public sealed override void Do()
        {
            base.Do();
        }
    }
}
