/*
 * Shared raycast fields and encoding: each call to AppendRaycast serialises one hit into its own
 * Raycast buffer and appends it as one message frame, so multi-hit casts give several frames.
 */
using NetMQ;
using UnityEngine;
using FlatBuffers;
using RALSADEX;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    public abstract class SendRaycastCommand : SendMultipleDataOnceCommand
    {
        public Vector3 origin = Vector3.zero;
        public Vector3 destination = Vector3.one;

        protected void AppendRaycast(RaycastHit hit, bool isHit, ref NetMQMessage data)
        {
            FlatBufferBuilder fbb = new FlatBufferBuilder(1);

            FBOutput.Raycast.StartRaycast(fbb);

            // Point and normal are written even on a miss, when they hold the default RaycastHit
            // values.
            FBOutput.Raycast.AddPoint(fbb, FBOutput.Vector3.CreateVector3(fbb, hit.point.x, hit.point.y, hit.point.z));
            FBOutput.Raycast.AddNormal(fbb, FBOutput.Vector3.CreateVector3(fbb, hit.normal.x, hit.normal.y, hit.normal.z));
            FBOutput.Raycast.AddHit(fbb, isHit);
            FBOutput.Raycast.AddRaycastId(fbb, id);
            if (isHit)
            {
                // Object data is written only for colliders on a Rigidbody or an ArticulationBody;
                // other hits carry no hit-object flag.
                if (hit.collider.attachedRigidbody != null || hit.collider.attachedArticulationBody != null)
                {
                    bool isKnown = false;
                    CachedObjectBase co = null;

                    // A Rigidbody is looked up first, so a collider with both bodies resolves
                    // through the Rigidbody.
                    if (hit.collider.attachedRigidbody != null)
                    {
                        co = SimulationManager.Instance.sceneRoot.GetCachedObject(hit.collider.attachedRigidbody.gameObject, out isKnown);
                    }
                    else if (hit.collider.attachedArticulationBody != null)
                    {
                        // An articulation body is matched by its game object against each cached
                        // robot; the first robot that holds it wins.
                        foreach (CachedRobot robot in SimulationManager.Instance.sceneRoot.robots.Values)
                        {
                            if (robot.articulationBodiesByGameObject.ContainsKey(hit.collider.attachedArticulationBody.gameObject))
                            {
                                co = robot.articulationBodiesByGameObject[hit.collider.attachedArticulationBody.gameObject];
                                isKnown = true;
                                break;
                            }
                        }
                    }
                    // The object id is added only when the body is known, and the hit-object flag
                    // tells the reader whether to expect it.
                    if (isKnown)
                    {
                        FBOutput.Raycast.AddObjectId(fbb, co.id);
                    }
                    FBOutput.Raycast.AddHitObject(fbb, isKnown);
                }
            }

            FBOutput.Raycast.FinishRaycastBuffer(fbb, FBOutput.Raycast.EndRaycast(fbb));

            data.Append(fbb.SizedByteArray());
        }
    }
}
