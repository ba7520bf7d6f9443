/*
 * Sends the particle positions and velocities of Flex actors, one FlexParticleData entry per
 * actor, through the shared SendObjectsBlockCommand pipeline. With no IDs chosen, the base sizes
 * its array from GetNumOffsets and GetOffsetsFromIDs walks FlexManager's actors. Chosen IDs go
 * straight to AddObjectData, which packs each actor's vectors into byte arrays. Subscribe does
 * nothing when FlexManager has disabled particle data.
 */
using NVIDIA.Flex;
using RALSADEX;
using System;
using UnityEngine.Rendering;
using UnityEngine;
using FlatBuffers;

namespace RALSADEXInput
{
    public class SendFlexParticles :SendObjectsBlockCommand<SendFlexParticles, FBOutput.FlexParticleData>
    {
        protected override void Subscribe()
        {
            // Returns before base.Subscribe, so none of the base subscription setup runs and only
            // the error is logged.
            if (FlexManager.disableParticleData)
            {
                SendLogMessages.LogError("Particle data has been disabled (probably because there is a Flex source actor in the scene.)", GetType());
                return;
            }
            base.Subscribe();
        }
        
        protected override void GetOffsetsFromIDs(FlatBufferBuilder fbb,  ref Offset<FBOutput.FlexParticleData>[] offsets)
        {
            var index = 0;
            // Slots follow the actors dictionary's enumeration order; the array was sized from its
            // Count.
            foreach (var actor in Singleton<FlexManager>.Instance.actors.Values)
            {
                var success = false;
                offsets[index] = AddObjectData(fbb,
                    SimulationManager.Instance.sceneRoot.GetCachedObject(actor.gameObject, out success));
                index++;
            }
        }

        protected override int GetNumOffsets()
        {
            return Singleton<FlexManager>.Instance.actors.Count;
        }

        protected override VectorOffset CreateObjectsVector(FlatBufferBuilder fbb, Offset<FBOutput.FlexParticleData>[] offsets)
        {
            return FBOutput.FlexParticles.CreateObjectsVector(fbb, offsets);
        }

        protected override void Finish(FlatBufferBuilder fbb, VectorOffset v)
        {
            FBOutput.FlexParticles.FinishFlexParticlesBuffer(fbb,
                FBOutput.FlexParticles.CreateFlexParticles(fbb, v));
        }

        protected override Offset<FBOutput.FlexParticleData> AddObjectData(FlatBufferBuilder fbb, CachedObjectBase co)
        {
            // actors is keyed by GameObject, so the cached object's go selects the actor.
            var actor = Singleton<FlexManager>.Instance.actors[co.go];
            
            //Convert the particles and velocities into byte arrays for serialization.
            var particles = new byte[4 * actor.particles.Length * 4];
            // 16 bytes per particle (x, y, z, w as 4-byte floats in the machine's byte order), so
            // particle i starts at byte 16*i and particle 2 at byte 32.
            for (int i = 0; i < actor.particles.Length; i++)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(actor.particles[i].x), 0, particles, i * 16, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(actor.particles[i].y), 0, particles, (i * 16) + 4, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(actor.particles[i].z), 0, particles, (i * 16) + 8, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(actor.particles[i].w), 0, particles, (i * 16) + 12, 4);
            }
            // 12 bytes per velocity (x, y, z only), so velocity i starts at byte 12*i.
            var velocities = new byte[4 * actor.velocities.Length * 3];
            for (int i = 0; i < actor.velocities.Length; i++)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(actor.velocities[i].x), 0, velocities, i * 12, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(actor.velocities[i].y), 0, velocities, (i * 12) + 4, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(actor.velocities[i].z), 0, velocities, (i * 12) + 8, 4);
            }
            return FBOutput.FlexParticleData.CreateFlexParticleData(fbb, co.id,
                FBOutput.FlexParticleData.CreateParticlesVectorBlock(fbb, particles),
                FBOutput.FlexParticleData.CreateVelocitiesVector(fbb, velocities));
        }
    }
}
