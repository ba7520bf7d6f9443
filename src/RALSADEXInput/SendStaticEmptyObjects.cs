/*
 * Sends, as one flat int array, every empty object of every cached object paired with its owner's
 * id. The array is rebuilt at subscribe time and on every destroy event. Both handlers are removed
 * on unsubscribe, which itself fires when scenes begin to unload.
 */
using System;
using FlatBuffers;
using System.Linq;
using RALSADEX;

namespace RALSADEXInput
{
    public class SendStaticEmptyObjects : SendSingleDataCommand<SendStaticEmptyObjects>
    {
        private int[] ids = new int[0];

        protected override void GetData(FlatBufferBuilder fbb)
        {
            var data = FBOutput.StaticEmptyObjects.CreateStaticEmptyObjects(fbb, FBOutput.StaticEmptyObjects.CreateIdsVectorBlock(fbb, ids));
            FBOutput.StaticEmptyObjects.FinishStaticEmptyObjectsBuffer(fbb, data);
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            ResizeAndCache();
            DestroyObject.onDestroy += ResizeAndCache;
            Singleton<RALSADEXScenesManager>.Instance.onEarlyUnloadScenes += Unsubscribe;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            Singleton<RALSADEXScenesManager>.Instance.onEarlyUnloadScenes -= Unsubscribe;
            DestroyObject.onDestroy -= ResizeAndCache;
        }

        private void ResizeAndCache()
        {
            CachedObjectBase[] objects = SimulationManager.Instance.sceneRoot.GetCachedObjects().ToArray();
            // Two ints per empty object, hence the doubling.
            int numEmptyObjects = objects.Sum(co => co.emptyObjects.Count) * 2;

            ids = new int[numEmptyObjects];
            int index = 0;
            for (int i = 0; i < objects.Length; i++)
            {
                foreach (var emptyObjectId in objects[i].emptyObjects.Keys)
                {
                    // Pairs are (owner id, empty object id): an owner 7 with empties 3 and 4 gives
                    // 7, 3, 7, 4.
                    ids[index] = objects[i].id;
                    ids[index + 1] = emptyObjectId;
                    index += 2;
                }
            }
        }
    }
}
