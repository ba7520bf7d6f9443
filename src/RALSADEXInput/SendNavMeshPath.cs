/*
 * Computes a navmesh path from origin to destination across all areas, then packs its corners as
 * raw floats together with the path status and the command's id, and appends one buffer. After
 * appending, the handler detaches itself from NetworkManager.getOutputData, so the path is sent
 * only once.
 */
using System;
using FBOutput;
using FlatBuffers;
using NetMQ;
using UnityEngine;
using UnityEngine.AI;

namespace RALSADEXInput
{
    /// <summary>Find a path on the navmesh and sends it back.</summary>
    public class SendNavMeshPath : SendMultipleDataOnceCommand
    {
        public UnityEngine.Vector3 origin;
        public UnityEngine.Vector3 destination;

        protected override void GetOutputData(ref NetMQMessage data)
        {
            var path = new UnityEngine.AI.NavMeshPath();
            NavMesh.CalculatePath(origin, destination, NavMesh.AllAreas, path);
            PathState state;
            // Maps Unity's three path states onto the output enum; any other status throws instead
            // of sending a buffer.
            if (path.status == NavMeshPathStatus.PathComplete)
                state = PathState.complete;
            else if (path.status == NavMeshPathStatus.PathInvalid)
                state = PathState.invalid;
            else if (path.status == NavMeshPathStatus.PathPartial)
                state = PathState.partial;
            else
                throw new NotImplementedException("Undefined: " + path.status);
            // Four bytes per float and three floats per corner: for 2 corners this is 24 bytes,
            // with the second corner's x at byte 12, y at 16 and z at 20.
            var pathFloats = new byte[4 * path.corners.Length * 3];
            for (var i = 0; i < path.corners.Length; i++)
            {
                // Append x.
                Buffer.BlockCopy(BitConverter.GetBytes(path.corners[i].x), 0, pathFloats, i * 3 * 4, 4);
                // Append y.
                Buffer.BlockCopy(BitConverter.GetBytes(path.corners[i].y), 0, pathFloats, i * 3 * 4 + 4, 4);
                // Append z.
                Buffer.BlockCopy(BitConverter.GetBytes(path.corners[i].z), 0, pathFloats, i * 3 * 4 + 8, 4);
            }
            // Set the FlatBuffer.
            var flatBufferBuilder = new FlatBufferBuilder(1);
            FBOutput.NavMeshPath.FinishNavMeshPathBuffer(flatBufferBuilder, FBOutput.NavMeshPath.CreateNavMeshPath(flatBufferBuilder, FBOutput.NavMeshPath.CreatePathVectorBlock(flatBufferBuilder, pathFloats), state, id));
            data.Append(flatBufferBuilder.SizedByteArray());
            NetworkManager.getOutputData -= GetOutputData;
        }
    }
}
