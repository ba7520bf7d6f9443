using RALSADEX.NonPhysics;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Base for commands on non-physics objects of type T, which are kept by ID in T.
    /// </summary>
    public abstract class NonPhysicsObjectCommand<T, U> : Command where T : NonPhysicsObject<T, U> where U : Component
    {
        /// <summary>
        /// The ID of the non-physics object.
        /// </summary>
        public int id;
    }
}
