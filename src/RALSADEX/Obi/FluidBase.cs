/*
 * Shared fluid settings. Each subclass's GetBlueprint builds a new Obi emitter blueprint from
 * capacity, resolution and rest_density plus its own fields.
 */
using Obi;
using UnityEngine;

namespace RALSADEX.Obi
{
    public abstract class FluidBase
    {
        public uint capacity;
        public float resolution;
        public Color color;
        public float rest_density;
        public float random_velocity;
        public float radius_scale = 1.7f;

        public abstract ObiEmitterBlueprintBase GetBlueprint();
    }
}
