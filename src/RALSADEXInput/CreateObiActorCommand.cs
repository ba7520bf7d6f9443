using Obi;
using RALSADEX;
using RALSADEX.Obi;
using UnityEngine;


namespace RALSADEXInput
{
    /// <summary>
    /// Command that creates an Obi actor.
    /// </summary>
    /// <typeparam name="T">The actor's wrapper class type.</typeparam>
    /// <typeparam name="U">The type of the actor.</typeparam>
    public abstract class CreateObiActorCommand<T, U> : ObiCommand where T : CachedObiActor<U> where U : ObiActor
    {
        // The ID of the object.
        public int id;

        // The position of the actor.
        public Vector3 position = Vector3.zero;
        // The rotation of the actor, in Euler angles.
        public Vector3 rotation = Vector3.zero;

        // The ID of the solver. The solver must exist and must be compatible with this actor type.
        public int solver_id;

        /// <summary>
        /// Initialize the actor before instantiation.
        /// </summary>
        /// <param name="actor"></param>
        protected abstract void InitializeActor(U actor);

        /// <summary>
        /// Do something with the cloth after instantiation.
        /// </summary>
        protected abstract void DoCachedActor(T co);

        /// <summary>
        /// The order matters: configure the actor, then give it a solver, then cache it, and only
        /// then run the subclass work on the cached wrapper.
        /// </summary>
        public sealed override void Do()
        {
            // The new GameObject is named after the wrapper type and placed before the actor
            // component is added.
            var actor = new GameObject(typeof(T).ToString()) { transform = { position = position, eulerAngles = rotation } }.AddComponent<U>();
            InitializeActor(actor);

            // The solver must already exist and accept this actor type.
            ObiManager.Instance.AssignSolver(id, solver_id, actor);
            T co = SimulationManager.Instance.sceneRoot.CacheObiActor<T, U>(actor, id);
            DoCachedActor(co);

            isDone = true;
        }
    }
}
