/*
 * Finds the colliders in a subclass-defined volume and sums them up in one Overlap buffer: a
 * deduplicated list of known object ids, a flag for colliders that match no known object, and a
 * flag for bodiless colliders not tagged "floor". The command's id is echoed back so the reply can
 * be matched.
 */
using NetMQ;
using UnityEngine;
using System.Collections.Generic;
using FlatBuffers;
using RALSADEX;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    public abstract class SendOverlapCommand : SendMultipleDataOnceCommand
    {
        public Vector3 position;

        protected abstract Collider[] GetOverlap();

        protected sealed override void GetOutputData(ref NetMQMessage data)
        {
            Collider[] objects = GetOverlap();

            List<int> objectIds = new List<int>();
            bool encountered_unknown_object = false;
            bool encountered_environment = false;

            for (int i = 0; i < objects.Length; i++)
            {
                // A collider without a Rigidbody belongs to no known object. Example: one
                // floor-tagged collider gives unknown true and environment false; a bodiless wall
                // gives both true.
                if (objects[i].attachedRigidbody == null)
                {
                    encountered_unknown_object = true;
                    if (objects[i].tag != "floor")
                    {
                        encountered_environment = true;
                    }
                    continue;
                }

                bool isKnown;
                int id = SimulationManager.Instance.sceneRoot.GetObjectID(objects[i].attachedRigidbody.gameObject, out isKnown);
                if (isKnown)
                {
                    // Several colliders on one body map to the same id, so each id is listed once.
                    if (!objectIds.Contains(id))
                    {
                        objectIds.Add(id);
                    }
                }
                else
                {
                    // An unknown body that is the transform of a SingleBodyAvatar is skipped
                    // without raising the unknown flag.
                    bool isAvatar = false;
                    foreach (string avatar in SimulationManager.Instance.sceneRoot.avatars.Keys)
                    {
                        if (SimulationManager.Instance.sceneRoot.avatars[avatar] is SingleBodyAvatar && ((SingleBodyAvatar)SimulationManager.Instance.sceneRoot.avatars[avatar]).transform.Equals(objects[i].attachedRigidbody.transform))
                        {
                            isAvatar = true;
                            break;
                        }
                    }
                    if (!isAvatar)
                    {
                        encountered_unknown_object = true;
                    }
                }
            }

            // The builder starts at one byte and grows as needed; the finished bytes become a
            // single message frame.
            FlatBufferBuilder fbb = new FlatBufferBuilder(1);
            FBOutput.Overlap.FinishOverlapBuffer(fbb, FBOutput.Overlap.CreateOverlap(fbb, id, FBOutput.Overlap.CreateObjectIdsVectorBlock(fbb, objectIds.ToArray()), encountered_unknown_object, encountered_environment));

            data.Append(fbb.SizedByteArray());
        }
    }
}
