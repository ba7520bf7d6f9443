using FlatBuffers;
using System.Collections.Generic;
using System.Linq;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Shared base: sends the chosen IDs, or every object from the subclass when ids is null or
    /// empty at subscribe.
    /// </summary>
    public abstract class SendObjectsBlockCommand<T, U> : SendSingleDataCommand<SendObjectsBlockCommand<T, U>> where T : SendObjectsBlockCommand<T, U> where U : struct, IFlatbufferObject
    {
        public List<int> ids;
        // Set at subscribe, so that destroying every chosen object sends none rather than all.
        private bool all;
        protected abstract int GetNumOffsets();

        protected abstract Offset<U> AddObjectData(FlatBufferBuilder fbb, CachedObjectBase co);

        protected abstract VectorOffset CreateObjectsVector(FlatBufferBuilder fbb, Offset<U>[] offsets);

        protected abstract void Finish(FlatBufferBuilder fbb, VectorOffset v);
        
        protected abstract void GetOffsetsFromIDs(FlatBufferBuilder fbb, ref Offset<U>[] offsets);

        protected override void Subscribe()
        {
            base.Subscribe();
            all = ids == null || ids.Count == 0;
            // Destroyed objects are removed from ids so later frames do not ask for them.
            SimulationManager.Instance.sceneRoot.onDestroyObject += OnDestroy;
        }

        protected sealed override void Unsubscribe() {
            base.Unsubscribe();
            SimulationManager.Instance.sceneRoot.onDestroyObject -= OnDestroy;
        }

        protected sealed override void GetData(FlatBufferBuilder fbb)
        {
            // The array length follows the same test as the branch below.
            var offsets = new Offset<U>[all ? GetNumOffsets() : ids.Count];
            if (all)
            {
                GetOffsetsFromIDs(fbb, ref offsets);
            }
            else
            {
                for (int i = 0; i < ids.Count; i++)
                {
                    var success = false;
                    var co = SimulationManager.Instance.sceneRoot.GetCachedObject(ids[i], out success);
                    if (success)
                    {
                        offsets[i] = AddObjectData(fbb, co);
                    }
                    else
                    {
                        // A missing ID leaves a default offset in its slot, which the vector
                        // leaves out.
                        SendLogMessages.LogWarning("Object with ID " + ids[i] + " not found.", GetType());
                    }
                }
            }
            
            // The objects vector is built after every object table, since FlatBuffers cannot nest
            // an open table.
            var v = CreateObjectsVector(fbb, offsets.Where(o => o.Value != 0).ToArray());

            Finish(fbb, v);
        }
        
        private void OnDestroy(UnityEngine.GameObject go, int id)
        {
            ids?.Remove(id);
        }
    }
}
