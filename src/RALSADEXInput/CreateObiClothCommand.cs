using Obi;
using RALSADEX;
using RALSADEX.Obi;
using UnityEngine;

namespace RALSADEXInput
{
    public abstract class CreateObiClothCommand : CreateObiActorCommand<CachedObiCloth, ObiCloth>
    {
        /// <summary>
        /// The shader that the cloth looks up, so it renders both faces.
        /// </summary>
        private const string SHADER_NAME = "CGT/Standard (Specular setup) [Cull Off]";

        /// <summary>
        /// The material of the cloth.
        /// </summary>
        public ClothMaterial cloth_material;

        /// <summary>
        /// The total mass of the cloth.
        /// </summary>
        private float mass;

        protected abstract void DoCloth(ObiCloth cloth);

        protected abstract ObiClothRendererBase.TangentSpaceUpdateMode GetTangentSpace();

        /// <summary>
        /// Sets up constraints, blueprint, mass and rendering for a new cloth actor.
        /// </summary>
        protected override void InitializeActor(ObiCloth actor)
        {
            // All cloths are self-collidable.
            actor.selfCollisions = true;

            // Set the cloth constraint parameters.
            actor.stretchingScale = cloth_material.stretching_scale;
            actor.stretchCompliance = cloth_material.stretch_compliance;
            actor.maxCompression = cloth_material.max_compression;
            actor.maxBending = cloth_material.max_bending;
            actor.bendCompliance = cloth_material.bend_compliance;
            actor.drag = cloth_material.drag;
            actor.lift = cloth_material.lift;

            // The blueprint must be in place before the mass is computed from its input mesh.
            DoCloth(actor);

            // Total mass is mass per m² × surface area × solver scale; for example 0.2 × 2 m² × 1
            // gives 0.4.
            mass = cloth_material.mass_per_square_meter * actor.clothBlueprint.inputMesh.GetSurfaceArea() * ObiManager.Instance.GetSolverScale(solver_id);
            // Mass can only be applied once the blueprint has loaded particles, so it is deferred
            // to this callback.
            actor.OnBlueprintLoaded += OnBlueprintLoaded;

            // Enable the constraints.
            actor.distanceConstraintsEnabled = true;
            actor.bendConstraintsEnabled = true;
            actor.aerodynamicsEnabled = true;
            actor.tetherConstraintsEnabled = false;

            // Set the renderer.
            var renderer = actor.gameObject.AddComponent<ObiClothRenderer>();
            renderer.tangentSpaceUpdate = GetTangentSpace();

            var mr = actor.gameObject.GetComponent<MeshRenderer>();
            // If the visual material is not cached, the error is logged and the cloth keeps its
            // default renderer material.
            if (!AssetBundleCommand<Material>.cache.ContainsKey(cloth_material.visual_material))
            {
                SendLogMessages.LogError("Material hasn't been loaded: " + cloth_material.visual_material,
                    this.GetType());
                return;
            }
            mr.materials = new[] { AssetBundleCommand<Material>.cache[cloth_material.visual_material].obj };
            // Set the texture scale. For some reason you have to set it at runtime.
            mr.materials[0].mainTextureScale = cloth_material.texture_scale;
            // The renderer uses its own material copy and then swaps in the shader that renders
            // both faces.
            mr.materials[0].shader = Shader.Find(SHADER_NAME);
            mr.materials[0].SetFloat("_Glossiness", cloth_material.visual_smoothness);
        }

        /// <summary>
        /// Applies the stored mass once, then unsubscribes so later blueprint reloads do not apply
        /// it again.
        /// </summary>
        private void OnBlueprintLoaded(ObiActor actor, ObiActorBlueprint blueprint)
        {
            actor.SetMass(mass);
            actor.OnBlueprintLoaded -= OnBlueprintLoaded;
        }
    }
}
