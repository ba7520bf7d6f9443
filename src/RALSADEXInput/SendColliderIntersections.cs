/*
 * Tests every collider combination for overlap with Physics.ComputePenetration, first for each
 * requested object pair and then for each listed object against the scene's colliders. It appends
 * one finished FlatBuffer frame per overlapping collider pair to the outgoing NetMQ message.
 * Callers set obj_intersection_ids and env_intersection_ids before output is gathered. A malformed
 * pair, or an ID missing from the scene cache, logs an error and returns at once: frames already
 * appended stay in the message and no later entries are checked.
 */
using System;
using UnityEngine;
using FlatBuffers;
using RALSADEX;

namespace RALSADEXInput
{
    public class SendColliderIntersections : SendDataCommand<SendColliderIntersections>
    {
        /// <summary>
        /// Each inner array holds object A then object B. One entry can yield several frames (one
        /// per overlapping collider pair) or none.
        /// </summary>
        public int[][] obj_intersection_ids = new int[0][];
        /// <summary>
        /// Each listed object is tested against every non-trigger collider in
        /// RALSADEXScenesManager.sceneColliders.
        /// </summary>
        public int[] env_intersection_ids = new int[0];

        protected override void GetOutputData(ref NetMQ.NetMQMessage data)
        {
        // Object to object intersections.
            for (int i = 0; i < obj_intersection_ids.GetLength(0); i++)
            {
                // A pair that is not exactly two IDs ends the whole method, not just this entry,
                // so the environment pass is skipped too.
                if (obj_intersection_ids[i].Length != 2)
                {
                    SendLogMessages.LogError(
                        "object_id_pairs " + i.ToString() + " is length " + obj_intersection_ids[i].Length.ToString() +
                        " (should be 2).", GetType());
                    return;
                }

                // One flag is reused; each GetCachedObject call overwrites it, so it is checked
                // right after each lookup.
                var success = false;
                var cachedO1 = SimulationManager.Instance.sceneRoot.GetCachedObject(obj_intersection_ids[i][0],
                    out success);
                if (!success)
                {
                    SendLogMessages.LogError("Could not find object in cache with ID: " +
                                             obj_intersection_ids[i][0].ToString(), GetType());
                    return;
                }

                var cachedO2 = SimulationManager.Instance.sceneRoot.GetCachedObject(obj_intersection_ids[i][1],
                    out success);
                if (!success)
                {
                    SendLogMessages.LogError("Could not find object in cache with ID: " +
                                             obj_intersection_ids[i][1].ToString(), GetType());
                    return;
                }

                foreach (var c1 in cachedO1.colliders)
                {
                    foreach (var c2 in cachedO2.colliders)
                    {
                        // Uses the colliders' current world transforms. It returns true only when
                        // they overlap, giving the direction and distance of the smallest
                        // translation that separates c1 from c2.
                        if (Physics.ComputePenetration(
                            c1,
                            c1.transform.position,
                            c1.transform.rotation,
                            c2,
                            c2.transform.position,
                            c2.transform.rotation,
                            out var direction,
                            out var distance))
                        {
                            // A fresh builder per intersection, because each one is sent as its
                            // own finished buffer; the initial size of 1 grows as needed.
                            var builder = new FlatBufferBuilder(1);

                            var dirVector = FBOutput.Vector3.CreateVector3(builder, direction.x, direction.y,
                                direction.z);
                            FBOutput.ObjectColliderIntersection.StartObjectColliderIntersection(builder);
                            FBOutput.ObjectColliderIntersection.AddDirection(builder, dirVector);
                            FBOutput.ObjectColliderIntersection.AddDistance(builder, distance);
                            FBOutput.ObjectColliderIntersection.AddObjectIdA(builder,
                                obj_intersection_ids[i][0]);
                            FBOutput.ObjectColliderIntersection.AddObjectIdB(builder,
                                obj_intersection_ids[i][1]);

                            FBOutput.ObjectColliderIntersection.FinishObjectColliderIntersectionBuffer(builder,
                                FBOutput.ObjectColliderIntersection.EndObjectColliderIntersection(builder));

                            // SizedByteArray returns only the used bytes as a new array, so each
                            // appended frame is a standalone buffer.
                            data.Append(builder.SizedByteArray());
                        }
                    }
                }
            }

            // Object to environment intersections.
            for (int i = 0; i < env_intersection_ids.Length; i++)
            {
                var success = false;
                // A missing ID here also ends the method, after any object-pair frames have
                // already been appended.
                var cachedO1 = SimulationManager.Instance.sceneRoot.GetCachedObject(env_intersection_ids[i],
                    out success);
                if (!success)
                {
                    SendLogMessages.LogError("Could not find object in cache with ID: " +
                                             env_intersection_ids[i].ToString(), GetType());
                    return;
                }

                foreach (var c1 in cachedO1.colliders)
                {
                    foreach (var c2 in RALSADEXScenesManager.sceneColliders)
                    {
                        // Trigger colliders are skipped, so only solid scene geometry produces
                        // environment frames.
                        if (c2.isTrigger) continue;
                        if (Physics.ComputePenetration(
                            c1,
                            c1.transform.position,
                            c1.transform.rotation,
                            c2,
                            c2.transform.position,
                            c2.transform.rotation,
                            out var direction,
                            out var distance))
                        {
                            var builder = new FlatBufferBuilder(1);

                            var dirVector = FBOutput.Vector3.CreateVector3(builder, direction.x, direction.y,
                                direction.z);
                            FBOutput.EnvironmentColliderIntersection.StartEnvironmentColliderIntersection(builder);
                            FBOutput.EnvironmentColliderIntersection.AddDirection(builder, dirVector);
                            FBOutput.EnvironmentColliderIntersection.AddDistance(builder, distance);
                            FBOutput.EnvironmentColliderIntersection.AddObjectId(builder,
                                env_intersection_ids[i]);

                            FBOutput.EnvironmentColliderIntersection
                                .FinishEnvironmentColliderIntersectionBuffer(builder,
                                    FBOutput.EnvironmentColliderIntersection
                                        .EndEnvironmentColliderIntersection(builder));

                            data.Append(builder.SizedByteArray());
                        }
                    }
                }
            }
        }
    }
}
