using UnityEngine;
using FBOutput;

namespace RALSADEX
{
    /// <summary>
    /// Reports each trigger overlap on every physics update while it lasts, tagged with the stay
    /// state.
    /// </summary>
    public class TriggerStayListener : TriggerSubListener
    {
        void OnTriggerStay(Collider other)
        {
            SerializeTrigger(other);
        }

        protected override CollisionState GetState()
        {
            return CollisionState.stay;
        }
    }
}
