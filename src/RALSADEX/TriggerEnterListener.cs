/*
 * Reports each trigger overlap as it starts through SerializeTrigger, tagged with the enter state.
 */
using UnityEngine;
using FBOutput;

namespace RALSADEX
{
    public class TriggerEnterListener : TriggerSubListener
    {
        void OnTriggerEnter(Collider other)
        {
            SerializeTrigger(other);
        }

        protected override CollisionState GetState()
        {
            return CollisionState.enter;
        }
    }
}
