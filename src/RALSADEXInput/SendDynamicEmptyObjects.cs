/*
 * Sends the world position of every empty-object Transform held by the cached objects, as one flat
 * float array. ResizeAndCache collects the Transforms from each cached object's emptyObjects
 * dictionary and sizes positions to three floats each. GetData then reads the current positions
 * into that array. The cache is rebuilt on subscribe and on each object destroy; Unsubscribe, also
 * run on the early scene unload, removes those handlers.
 */
using FlatBuffers;
using System;
using System.Linq;
using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    public class SendDynamicEmptyObjects : SendSingleDataCommand<SendDynamicEmptyObjects>
    {
        private Transform[] emptyObjects = new Transform[0];
        /// <summary>
        /// x, y, z per Transform, starting at 3*i.
        /// </summary>
        private float[] positions = new float[0];

        protected override void GetData(FlatBufferBuilder fbb)
        {
            var index = 0;
            for (int i = 0; i < emptyObjects.Length; i++)
            {
                positions[index] = emptyObjects[i].position[0];
                positions[index + 1] = emptyObjects[i].position[1];
                positions[index + 2] = emptyObjects[i].position[2];
                index += 3;
            }

            // No IDs are sent, so the receiver must rely on the order ResizeAndCache produced:
            // cached-object order, then dictionary key order within each object.
            FBOutput.DynamicEmptyObjects.FinishDynamicEmptyObjectsBuffer(fbb,
                FBOutput.DynamicEmptyObjects.CreateDynamicEmptyObjects(fbb,
                    FBOutput.DynamicEmptyObjects.CreatePositionsVectorBlock(fbb, positions)));
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            ResizeAndCache();
            DestroyObject.onDestroy += ResizeAndCache;
            RALSADEXScenesManager.Instance.onEarlyUnloadScenes += Unsubscribe;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            RALSADEXScenesManager.Instance.onEarlyUnloadScenes -= Unsubscribe;
            DestroyObject.onDestroy -= ResizeAndCache;
        }

        private void ResizeAndCache()
        {
            var cachedOs = SimulationManager.Instance.sceneRoot.GetCachedObjects().ToArray();
            // The total is counted first so the array is sized once: objects with 2 and 3 empties
            // give 5 Transforms and 15 floats.
            var numEmptyObjects = cachedOs.Sum(co => co.emptyObjects.Count);
            emptyObjects = new Transform[numEmptyObjects];
            var emptyObjectInd = 0;
            for (int i = 0; i < cachedOs.Length; i++)
            {
                foreach (var key in cachedOs[i].emptyObjects.Keys)
                {
                    emptyObjects[emptyObjectInd] = cachedOs[i].emptyObjects[key];
                    emptyObjectInd++;
                }
            }

            positions = new float[numEmptyObjects * 3];
        }
    }
}
