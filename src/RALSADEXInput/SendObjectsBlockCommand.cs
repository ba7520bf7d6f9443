using FlatBuffers;
using System.Collections.Generic;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Shared base: sends the chosen IDs, or every object from the subclass when ids is null or
    /// empty.
    /// </summary>
    public abstract class SendObjectsBlockCommand<T, U> : SendSingleDataCommand<SendObjectsBlockCommand<T, U>> where T : SendObjectsBlockCommand<T, U> where U : struct, IFlatbufferObject
    {
        public List<int> ids;
        protected abstract int GetNumOffsets();

        protected abstract Offset<U> AddObjectData(FlatBufferBuilder fbb, CachedObjectBase co);

        protected abstract VectorOffset CreateObjectsVector(FlatBufferBuilder fbb, Offset<U>[] offsets);

        protected abstract void Finish(FlatBufferBuilder fbb, VectorOffset v);
        
        protected abstract void GetOffsetsFromIDs(FlatBufferBuilder fbb, ref Offset<U>[] offsets);

        protected override void Subscribe()
        {
            base.Subscribe();
            // Destroyed objects are removed from ids so later frames do not ask for them.
            SimulationManager.Instance.sceneRoot.onDestroyObject += OnDestroy;
        }

        protected sealed override void Unsubscribe() {
            base.Unsubscribe();
            SimulationManager.Instance.sceneRoot.onDestroyObject -= OnDestroy;
        }

        protected sealed override void GetData(FlatBufferBuilder fbb)
        {
            // The array length follows the same null-or-empty test as the branch below.
            var offsets = new Offset<U>[ids == null || ids.Count == 0 ? GetNumOffsets() : ids.Count];
            if (ids == null || ids.Count == 0)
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
                        // A missing ID leaves a default offset in its slot instead of shrinking
                        // the array, so the vector keeps ids.Count entries.
                        SendLogMessages.LogWarning("Object with ID " + ids[i] + " not found.", GetType());
                    }
                }
            }
            
            // The objects vector is built after every object table, since FlatBuffers cannot nest
            // an open table.
            var v = CreateObjectsVector(fbb, offsets);

            Finish(fbb, v);
        }
        
        private void OnDestroy(UnityEngine.GameObject go, int id)
        {
            ids?.Remove(id);
        }
    }
}
