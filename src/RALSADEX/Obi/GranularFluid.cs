/*
 * Settings for a granular fluid. GetBlueprint creates a new ObiGranularEmitterBlueprint on every
 * call and copies capacity, resolution, rest density and randomness into it.
 */
using Obi;
using UnityEngine;

namespace RALSADEX.Obi
{
    public class GranularFluid: FluidBase
    {
        public float randomness;

        public override ObiEmitterBlueprintBase GetBlueprint()
        {
            var blueprint = ScriptableObject.CreateInstance<ObiGranularEmitterBlueprint>();
            blueprint.capacity = capacity;
            blueprint.resolution = resolution;
            blueprint.restDensity = rest_density;
            blueprint.randomness = randomness;
            return blueprint;
        }
    }
}
