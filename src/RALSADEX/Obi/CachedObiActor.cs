/*
 * Wraps an Obi actor with an id, and tears it down by removing it from its solver and destroying
 * its blueprint.
 */
using Obi;
using UnityEngine;

namespace RALSADEX.Obi
{
    public abstract class CachedObiActor<T> : CachedObiActorBase where T : ObiActor
    {
        public readonly T actor;

        public CachedObiActor(T actor, int id) : base(actor.gameObject, id)
        {
            this.actor = actor;
        }

        public override void DestroyActor()
        {
            actor.RemoveFromSolver();
            Object.Destroy(actor.blueprint);
        }
    }

    public abstract class CachedObiActorBase : CachedObject
    {
        /// <summary>
        /// Gives a non-generic type through which DestroyActor can be called whatever T is.
        /// </summary>
        public CachedObiActorBase(GameObject go, int id) : base(go, id, "obi_actor") { }
        public abstract void DestroyActor();
    }
}
