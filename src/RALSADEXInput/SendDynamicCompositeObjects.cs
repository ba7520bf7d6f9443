/*
 * Streams the live state of hinge and light sub-objects: each hinge's angle and velocity, and each
 * light's enabled flag, keyed by parent ID and own ID. ResizeAndCache finds them among the cached
 * objects and lays out the ID arrays, and GetData refreshes the values in the same order on each
 * call. Subscribe runs ResizeAndCache at once and registers it for every object destroy. The early
 * scene unload triggers Unsubscribe, which removes both handlers.
 */
using FlatBuffers;
using System;
using System.Linq;
using RALSADEX;

namespace RALSADEXInput
{
    public class SendDynamicCompositeObjects : SendSingleDataCommand<SendDynamicCompositeObjects>
    {
        /// <summary>
        /// Two ints per hinge or light: parent ID, then own ID.
        /// </summary>
        private int[] hingeIDs = new int[0];
        private int[] lightIDs = new int[0];
        private CachedHinge[] cachedHinges = new CachedHinge[0];
        private CachedLight[] cachedLights = new CachedLight[0];

        /// <summary>
        /// Two floats per hinge, angle then velocity, lined up with the hingeIDs pairs.
        /// </summary>
        private float[] hinges = new float[0];
        /// <summary>
        /// One flag per light, while lightIDs holds two ints per light: three lights give six IDs
        /// and three flags.
        /// </summary>
        private bool[] lights = new bool[0];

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
            DestroyObject.onDestroy -= ResizeAndCache;
            RALSADEXScenesManager.Instance.onEarlyUnloadScenes -= Unsubscribe;
        }

        protected override void GetData(FlatBufferBuilder fbb)
        {
            var hingeIndex = 0;
            for (int i = 0; i < cachedHinges.Length; i++)
            {
                // Hinge i fills slots 2i and 2i+1, the same slots its IDs use in hingeIDs.
                hinges[hingeIndex] = cachedHinges[i].hinge.angle;
                hinges[hingeIndex + 1] = cachedHinges[i].hinge.velocity;
                hingeIndex += 2;
            }

            for (int i = 0; i < cachedLights.Length; i++)
            {
                lights[i] = cachedLights[i].light.enabled;
            }

            FBOutput.DynamicCompositeObjects.FinishDynamicCompositeObjectsBuffer(fbb,
                FBOutput.DynamicCompositeObjects.CreateDynamicCompositeObjects(fbb,
                    FBOutput.DynamicCompositeObjects.CreateHingeIdsVectorBlock(fbb, hingeIDs),
                    FBOutput.DynamicCompositeObjects.CreateHingesVectorBlock(fbb, hinges),
                    FBOutput.DynamicCompositeObjects.CreateLightIdsVectorBlock(fbb, lightIDs),
                    FBOutput.DynamicCompositeObjects.CreateLightsVectorBlock(fbb, lights)));
        }

        private void ResizeAndCache()
        {
            // Rebuilt from scratch each time, so a hinge or light added after the last rebuild is
            // not sent until the next destroy or subscribe.
            cachedHinges = SimulationManager.Instance.sceneRoot.GetCachedObjects().Where(co => co is CachedHinge)
                .Select(co => (CachedHinge)co).ToArray();
            hingeIDs = new int[cachedHinges.Length * 2];
            hinges = new float[cachedHinges.Length * 2];
            var index = 0;
            foreach (var hinge in cachedHinges)
            {
                hingeIDs[index] = hinge.parentID;
                hingeIDs[index + 1] = hinge.id;
                index += 2;
            }

            cachedLights = SimulationManager.Instance.sceneRoot.GetCachedObjects().Where(co => co is CachedLight)
                .Select(co => (CachedLight)co).ToArray();
            lightIDs = new int[cachedLights.Length * 2];
            lights = new bool[cachedLights.Length];

            index = 0;
            foreach (var light in cachedLights)
            {
                lightIDs[index] = light.parentID;
                lightIDs[index + 1] = light.id;
                index += 2;
            }
        }
    }
}
