/*
 * Turns collisions of its object into FlatBuffers messages and queues them for the network output.
 * A subclass fixes the state and calls SerializeCollision from a Unity collision callback, and
 * each hit is sorted into an object, robot-part or environment collision and queued as one
 * finished buffer. While the listener is enabled, NetworkManager.getOutputData drains the queue
 * into the outgoing message, and disabling or destroying it drops whatever is still queued.
 */
using UnityEngine;
using System.Collections.Generic;
using NetMQ;
using FlatBuffers;
using FBOutput;

namespace RALSADEX
{
    public abstract class CollisionSubListener : MonoBehaviour
    {
        /// <summary>
        /// One finished buffer per reported collision, kept in build order until the next output
        /// request.
        /// </summary>
        private Queue<FlatBufferBuilder> collisions = new Queue<FlatBufferBuilder>();

        private int id = 0;
        private CollisionState state;
        /// <summary>
        /// Bit flags: 1 sends hits on rigidbodies and robot parts, and 2 sends hits on anything
        /// else. The default 1 sends only the first kind, while 3 sends both.
        /// </summary>
        private int collisionTypes = 1;
        /// <summary>
        /// Set to false by Clear and to true again by OnEnable, so only an enabled listener sends.
        /// </summary>
        private bool send = true;

        protected abstract CollisionState GetState();

        public void SetID(int id)
        {
            this.id = id;
        }

        public void SetCollisionTypes(int collisionTypes)
        {
            this.collisionTypes = collisionTypes;
        }

        protected void SerializeCollision(UnityEngine.Collision collision)
        {
            if (!send)
            {
                return;
            }
            bool hasRigidbody;
            GameObject go;
            // The other collider is classified by its attachment, checking for a rigidbody before
            // an articulation body; with neither it counts as environment, which checks its own
            // flag.
            if (collision.collider.attachedRigidbody != null)
            {
                hasRigidbody = true;
                go = collision.collider.attachedRigidbody.gameObject;
            }
            else if (collision.collider.attachedArticulationBody != null)
            {
                hasRigidbody = false;
                go = collision.collider.attachedArticulationBody.gameObject;
            }
            else
            {
                hasRigidbody = false;
                AddEnvironmentCollision(collision);
                return;
            }
            // Bit 1 gates only the rigidbody and articulation paths; with collisionTypes 2, these
            // hits stop here while environment hits are still sent.
            if ((1 & collisionTypes) <= 0)
            {
                return;
            }
            if (hasRigidbody)
            {
                int theirID = SimulationManager.Instance.sceneRoot.GetObjectID(go, out bool exists);
                if (!exists)
                {
                    return;
                }
                AddCollision(collision, theirID);
            }
            else
            {
                // The first robot whose articulation body map holds the game object supplies the
                // id; if no robot holds it, nothing is queued.
                foreach (Robotics.CachedRobot cachedRobot in SimulationManager.Instance.sceneRoot.robots.Values)
                {
                    if (cachedRobot.articulationBodiesByGameObject.ContainsKey(go))
                    {
                        AddCollision(collision, cachedRobot.articulationBodiesByGameObject[go].id);
                        break;
                    }
                }
            }
        }

        private void GetOutputData(ref NetMQMessage output)
        {
            // Each buffer becomes its own frame holding only its finished bytes, and the queue
            // ends empty.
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
            // Clear unsubscribes on disable, so re-enabling subscribes and sends again.
            send = true;
            NetworkManager.getOutputData += GetOutputData;
        }

        private void OnDisable()
        {
            Clear();
        }

        private void OnDestroy()
        {
            Clear();
        }

        private void Clear()
        {
            collisions.Clear();
            send = false;
            NetworkManager.getOutputData -= GetOutputData;
        }

        private void StartCollisionData(UnityEngine.Collision collision, out FlatBufferBuilder fbb, out VectorOffset v)
        {
            // The contacts vector is written before any table is started, since FlatBuffers cannot
            // build a vector inside an open table; the builder starts at one byte and grows as
            // needed.
            fbb = new FlatBufferBuilder(1);
            FBOutput.Collision.StartContactsVector(fbb, collision.contactCount);
            for (int i = 0; i < collision.contactCount; i++)
            {
                FBOutput.ContactPoint.CreateContactPoint(fbb, collision.contacts[i].normal.x, collision.contacts[i].normal.y, collision.contacts[i].normal.z,
                    collision.contacts[i].point.x, collision.contacts[i].point.y, collision.contacts[i].point.z);
            }
            v = fbb.EndVector();
        }

        private void AddCollision(UnityEngine.Collision collision, int theirID)
        {
            CollisionMetaData data = new CollisionMetaData { colliderID = id, collideeID = theirID, state = this.state };
            // The shared set keeps one entry per object pair and state until the next received
            // data, so when both objects report the same collision only the first report is
            // queued.
            if (!CollisionManager.Instance.collisions.Add(data))
            {
                return;
            }
            StartCollisionData(collision, out FlatBufferBuilder fbb, out VectorOffset v);
            FBOutput.Collision.StartCollision(fbb);
            FBOutput.Collision.AddImpulse(fbb, FBOutput.Vector3.CreateVector3(fbb, collision.impulse.x, collision.impulse.y, collision.impulse.z));
            FBOutput.Collision.AddRelativeVelocity(fbb, FBOutput.Vector3.CreateVector3(fbb, collision.relativeVelocity.x, collision.relativeVelocity.y, collision.relativeVelocity.z));
            FBOutput.Collision.AddState(fbb, state);
            // This listener's id is written as the collidee and the other object's id as the
            // collider.
            FBOutput.Collision.AddCollideeId(fbb, id);
            FBOutput.Collision.AddColliderId(fbb, theirID);
            FBOutput.Collision.AddContacts(fbb, v);
            FBOutput.Collision.FinishCollisionBuffer(fbb, FBOutput.Collision.EndCollision(fbb));
            collisions.Enqueue(fbb);
        }

        private void AddEnvironmentCollision(UnityEngine.Collision collision)
        {
            if ((2 & collisionTypes) <= 0)
            {
                return;
            }
            StartCollisionData(collision, out FlatBufferBuilder fbb, out VectorOffset v);
            EnvironmentCollision.StartEnvironmentCollision(fbb);
            EnvironmentCollision.AddState(fbb, state);
            EnvironmentCollision.AddObjectId(fbb, id);
            // Floor is true when the collider's tag is exactly floor or its name contains floor,
            // both matched case-sensitively.
            EnvironmentCollision.AddFloor(fbb, collision.collider.tag == "floor" || collision.collider.name.Contains("floor"));
            EnvironmentCollision.AddContacts(fbb, v);
            EnvironmentCollision.FinishEnvironmentCollisionBuffer(fbb, EnvironmentCollision.EndEnvironmentCollision(fbb));
            collisions.Enqueue(fbb);
        }
    }
}
