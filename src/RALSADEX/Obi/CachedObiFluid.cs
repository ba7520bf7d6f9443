/*
 * Caches an ObiEmitter and records whether its blueprint is a fluid or a granular blueprint.
 */
using Obi;
using UnityEngine;

namespace RALSADEX.Obi
{
    public class CachedObiFluid : 
        CachedObiActor<ObiEmitter>
    {
        public readonly ObiFluidEmitterBlueprint fluid;
        public readonly ObiGranularEmitterBlueprint granularFluid;
        public readonly bool isFluid;

        public CachedObiFluid(ObiEmitter actor, int id) : base(actor, id)
        {
            // A null blueprint fails this test and also casts to null in the else branch, so both
            // fields end up null and isFluid is false. A blueprint of any other type makes that
            // cast throw.
            if (actor.emitterBlueprint is ObiFluidEmitterBlueprint)
            {
                fluid = (ObiFluidEmitterBlueprint)actor.emitterBlueprint;
                granularFluid = null;
                isFluid = true;
            }
            else
            {
                fluid = null;
                granularFluid = (ObiGranularEmitterBlueprint)actor.emitterBlueprint;
                isFluid = false;
            }
        }

        public override void DestroyActor()
        {
            // The emitted particles are killed before the base removes the actor from its solver
            // and destroys its blueprint.
            actor.KillAll();
            base.DestroyActor();
        }
    }
}
