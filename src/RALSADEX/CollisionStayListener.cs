/*
 * Reports a collision on each physics update while contact lasts, tagged with the stay state.
 */
using UnityEngine;
using FBOutput;

namespace RALSADEX
{
    public class CollisionStayListener : CollisionSubListener
    {
        void OnCollisionStay(UnityEngine.Collision collision)
        {
            SerializeCollision(collision);
        }

        protected override CollisionState GetState()
        {
            return CollisionState.stay;
        }
    }
}
