/*
 * Reports each collision as it begins through the shared collision serializer, tagged with the
 * enter state.
 */
using UnityEngine;
using FBOutput;

namespace RALSADEX
{
    public class CollisionEnterListener : CollisionSubListener
    {
        protected virtual void OnCollisionEnter(UnityEngine.Collision collision)
        {
            SerializeCollision(collision);
        }

        protected override CollisionState GetState()
        {
            return CollisionState.enter;
        }
    }
}
