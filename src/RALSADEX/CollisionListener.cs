using UnityEngine;
using NetMQ;
using FBOutput;

namespace RALSADEX
{
    /// <summary>
    /// Owns up to three sub-listener components, one per collision state; each is created on first
    /// use, then toggled and given the latest collision types.
    /// </summary>
    public class CollisionListener : MonoBehaviour
    {
        private CollisionEnterListener listenerEnter = null;
        private CollisionStayListener listenerStay = null;
        private CollisionExitListener listenerExit = null;
        public void Init(int id, bool enter, bool stay, bool exit, int collisionTypes)
        {
            SetSubListener<CollisionEnterListener>(ref listenerEnter, id, enter, collisionTypes);
            SetSubListener<CollisionStayListener>(ref listenerStay, id, stay, collisionTypes);
            SetSubListener<CollisionExitListener>(ref listenerExit, id, exit, collisionTypes);
        }

        private void SetSubListener<T>(ref T listener, int id, bool listen, int collisionTypes) where T : CollisionSubListener
        {
            // A listener that was never requested is not added; once added it is kept, and later
            // calls set its collision types and enable or disable it.
            if (listener == null)
            {
                if (!listen)
                {
                    return;
                }

                listener = gameObject.AddComponent<T>();
                listener.SetID(id);
            }
            listener.SetCollisionTypes(collisionTypes);
            listener.enabled = listen;
        }
    }
}
