/*
 * Sends each object's first mesh (vertex data and triangle indices) through
 * SendObjectsBlockCommand. With no chosen IDs it covers every cached rigidbody object.
 */
using FlatBuffers;
using System;
using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    public class SendMeshes : SendObjectsBlockCommand<SendMeshes, FBOutput.Mesh>
    {
        protected override VectorOffset CreateObjectsVector(FlatBufferBuilder fbb, Offset<FBOutput.Mesh>[] offsets)
        {
            return FBOutput.Meshes.CreateObjectsVector(fbb, offsets);
        }
        
        protected override void Finish(FlatBufferBuilder fbb, VectorOffset v)
        {
            FBOutput.Meshes.FinishMeshesBuffer(fbb, FBOutput.Meshes.CreateMeshes(fbb, v));
        }
        
        protected override int GetNumOffsets()
        {
            // Must equal the number of CachedRigidbodyObject entries the loop below visits, since
            // this count sizes the offsets array.
            return SimulationManager.Instance.sceneRoot.numCachedRigidbodyObjects;
        }

        protected override void GetOffsetsFromIDs(FlatBufferBuilder fbb, ref Offset<FBOutput.Mesh>[] offsets)
        {
            var index = 0;
            foreach (var co in SimulationManager.Instance.sceneRoot.GetCachedObjects())
            {
                // Skipped objects do not advance index, so the filled slots stay packed from the
                // start.
                if (!(co is CachedRigidbodyObject)) continue;
                offsets[index] = AddObjectData(fbb, co);
                index++;
            }
        }
       
        protected override Offset<FBOutput.Mesh> AddObjectData(FlatBufferBuilder fbb, CachedObjectBase co)
        {
            //Convert the triangle array into a byte array.
            var triangles = new byte[4 * co.meshes[0].mesh.triangles.Length];
            // Triangle indices are 4-byte ints, so 36 indices become 144 bytes.
            Buffer.BlockCopy(co.meshes[0].mesh.triangles, 0, triangles, 0, triangles.Length);

            return FBOutput.Mesh.CreateMesh(fbb, co.id,
                FBOutput.Mesh.CreateVerticesVectorBlock(fbb, Serializer.Serialize(co.meshes[0].mesh.vertices)),
                FBOutput.Mesh.CreateTrianglesVectorBlock(fbb, triangles));
        }
    }
}
