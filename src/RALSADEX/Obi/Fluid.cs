/*
 * Holds the settings of a non-granular fluid and turns its simulation values into a new
 * ObiFluidEmitterBlueprint. Each GetBlueprint call creates a fresh ScriptableObject instead of
 * reusing one.
 */
using Obi;
using UnityEngine;

namespace RALSADEX.Obi
{
    public class Fluid: FluidBase
    {
        /// <summary>
        /// Defaults to -1, while the other physical parameters here default to zero; the value goes
        /// straight into the blueprint's buoyancy.
        /// </summary>
        public float buoyancy = -1;
        
        public float atmospheric_drag;
        public float atmospheric_pressure;
        public float diffusion;
        public Vector4 diffusion_data = Vector4.zero;
        public float smoothing;
        public float surface_tension;
        public float viscosity;
        public float vorticity;
        public float reflection = 0.2f;
        public float refraction;
        public float transparency;
        public float thickness_cutoff = 1.2f;
        public int thickness_downsample = 2;
        /// <summary>
        /// The fields from reflection through metalness describe how the fluid is drawn, and
        /// GetBlueprint does not copy them into the blueprint.
        /// </summary>
        public float blur_radius = 0.02f;
        public int surface_downsample = 1;
        public float render_smoothness = 0.8f;
        public float ambient_multiplier = 1f;
        public float absorption = 5;
        public int refraction_downsample = 1;
        public int foam_downsample = 1;
        public bool particle_z_write;
        public float metalness;
        
        public override ObiEmitterBlueprintBase GetBlueprint()
        {
            // capacity, resolution and rest_density come from FluidBase. The remaining values are
            // this class's simulation fields, copied one to one into the blueprint fields with
            // matching names.
            var blueprint = ScriptableObject.CreateInstance<ObiFluidEmitterBlueprint>();
            blueprint.capacity = capacity;
            blueprint.viscosity = viscosity;
            blueprint.buoyancy = buoyancy;
            blueprint.resolution = resolution;
            blueprint.restDensity = rest_density;
            blueprint.smoothing = smoothing;
            blueprint.surfaceTension = surface_tension;
            blueprint.atmosphericDrag = atmospheric_drag;
            blueprint.atmosphericPressure = atmospheric_pressure;
            blueprint.vorticity = vorticity;
            blueprint.diffusion = diffusion;
            blueprint.diffusionData = diffusion_data;
            return blueprint;
        }
    }
}
