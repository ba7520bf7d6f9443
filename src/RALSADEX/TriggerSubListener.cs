/*
 * Turns trigger overlaps of its object into TriggerCollision buffers and queues them until
 * NetworkManager.getOutputData drains them into the outgoing message. Subclasses supply the state
 * and call SerializeTrigger from a Unity trigger callback.
 */
using UnityEngine;
using System.Collections.Generic;
using NetMQ;
using FlatBuffers;
using FBOutput;

namespace RALSADEX
{
    public abstract class TriggerSubListener : MonoBehaviour
    {
        Queue<FlatBufferBuilder> collisions = new Queue<FlatBufferBuilder>();

        int id = 0;
        int triggerID = 0;
        CollisionState state;

        protected abstract CollisionState GetState();

        public void SetID(int id, int triggerID)
        {
            this.id = id;
            this.triggerID = triggerID;
        }

        protected void SerializeTrigger(Collider other)
        {
            GameObject go;
            // Only colliders attached to a rigidbody or articulation body are reported, and the
            // other object must be registered in the scene root and differ from this listener's
            // own id.
            if (other.attachedRigidbody != null)
            {
                go = other.attachedRigidbody.gameObject;
            }
            else if (other.attachedArticulationBody != null)
            {
                go = other.attachedArticulationBody.gameObject;
            }
            else
            {
                return;
            }

            CachedObjectBase cachedObject = SimulationManager.Instance.sceneRoot.GetCachedObject(go, out bool exists);
            if (!exists || cachedObject.id == id)
            {
                return;
            }

            FlatBufferBuilder fbb = new FlatBufferBuilder(1);
            // Each message holds the other object's id, this object's id, the trigger id and the
            // state, with no contact data.
            TriggerCollision.FinishTriggerCollisionBuffer(fbb, TriggerCollision.CreateTriggerCollision(fbb, cachedObject.id, id, triggerID, GetState()));
            collisions.Enqueue(fbb);
        }

        void GetOutputData(ref NetMQMessage output)
        {
            while (collisions.Count > 0)
            {
                output.Append(collisions.Dequeue().SizedByteArray());
            }
        }

        private void Awake()
        {
            state = GetState();
        }

        private void OnEnable()
        {
            NetworkManager.getOutputData += GetOutputData;
        }

        /// <summary>
        /// Unsubscribing leaves queued buffers in place, so they are sent once the listener is
        /// enabled again.
        /// </summary>
        void OnDisable()
        {
            NetworkManager.getOutputData -= GetOutputData;
        }
    }
}
