/*
 * Reports each collision as it ends through the shared collision serializer, tagged with the exit
 * state.
 */
using UnityEngine;
using FBOutput;

namespace RALSADEX
{
    public class CollisionExitListener : CollisionSubListener
    {
        void OnCollisionExit(UnityEngine.Collision collision)
        {
            SerializeCollision(collision);
        }

        protected override CollisionState GetState()
        {
            return CollisionState.exit;
        }
    }
}
