/*
 * Reports each trigger overlap as it ends through SerializeTrigger, tagged with the exit state.
 */
using UnityEngine;
using FBOutput;

namespace RALSADEX
{
    public class TriggerExitListener : TriggerSubListener
    {
        void OnTriggerExit(Collider other)
        {
            SerializeTrigger(other);
        }

        protected override CollisionState GetState()
        {
            return CollisionState.exit;
        }
    }
}
