/*
 * Adds the enter, stay and exit trigger sub-listeners to its game object on demand and enables or
 * disables them on each Init call.
 */
using UnityEngine;
using FlatBuffers;

namespace RALSADEX
{
    public class TriggerListener : MonoBehaviour
    {
        TriggerEnterListener listenerEnter = null;
        TriggerStayListener listenerStay = null;
        TriggerExitListener listenerExit = null;
        public void Init(int id, int triggerID, bool enter, bool stay, bool exit)
        {
            SetSubListener<TriggerEnterListener>(ref listenerEnter, id, triggerID, enter);
            SetSubListener<TriggerStayListener>(ref listenerStay, id, triggerID, stay);
            SetSubListener<TriggerExitListener>(ref listenerExit, id, triggerID, exit);
        }

        private void SetSubListener<T>(ref T listener, int id, int triggerID, bool listen) where T : TriggerSubListener
        {
            // A sub-listener is created only when first requested, and its ids are set once at
            // creation, so later Init calls with new ids only change whether it is enabled.
            if (listener == null)
            {
                if (!listen)
                {
                    return;
                }

                listener = gameObject.AddComponent<T>();
                listener.SetID(id, triggerID);
            }
            listener.enabled = listen;
        }
    }
}
