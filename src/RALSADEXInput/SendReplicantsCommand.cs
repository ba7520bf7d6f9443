/*
 * Serializes the transforms, per-body-part contacts, held objects and pending statuses of every
 * cached replicant of type T into one flat FlatBuffers message. Subscribe builds the cache and
 * sizes every array, and the cache and arrays are rebuilt whenever an object is destroyed. GetData
 * then copies each replicant's data into fixed per-replicant blocks. Statuses set through the
 * static SetStatus are sent once and then cleared. Subclasses only supply the body-part count.
 */
using System;
using System.Linq;
using UnityEngine;
using FlatBuffers;
using FBOutput;
using RALSADEX;
using RALSADEX.Replicant;
using NetMQ;

namespace RALSADEXInput
{
    public abstract class SendReplicantsCommand<T> : SendSingleDataCommand<SendReplicantsCommand<T>> where T : CachedReplicantBase
    {
        private float[] positions = new float[0];
        private float[] rotations = new float[0];
        private float[] forwards = new float[0];

        private int[] collisionIDs = new int[0];
        private bool[] isCollisions = new bool[0];

        private int [] heldObjects = new int[0];

        private int[] replicantIDs = new int[0];

        /// <summary>
        /// Status codes for SetStatus callers; a replicant with no status set sends 0.
        /// </summary>
        public const byte STATUS_SUCCESS = 2;
        public const byte STATUS_CANNOT_REACH = 5;
        public const byte STATUS_FAILED_TO_REACH = 6;
        public const byte STATUS_NOT_HOLDING = 7;
        public const byte STATUS_ALREADY_HOLDING = 10;
        public const byte STATUS_CANNOT_GRASP = 12;

        private byte[] statusResets = new byte[0];
        /// <summary>
        /// Static, like cachedReplicants, so SetStatus works without an instance; each closed type
        /// SendReplicantsCommand&lt;T&gt; has its own copies.
        /// </summary>
        private static byte[] statuses = new byte[0];

        /// <summary>
        /// Byte count of one body part's collisionIDs block: 40 bytes is 10 ints.
        /// </summary>
        private const int NUM_BYTES_COLLISION_IDS = 40;

        private static T[] cachedReplicants = new T[0];
        private int numBodyParts;
        private int numBytesPositions;
        private int numBytesRotations;

        /// <summary>
        /// Counts body parts without the replicant's root, which ResizeAndCache adds. It must match
        /// each replicant's bodyParts count, or the replicantIDs layout shifts.
        /// </summary>
        protected abstract int GetNumBodyParts();

        public static void SetStatus(int id, byte status)
        {
            for (int i = 0; i < cachedReplicants.Length; i++)
            {
                if (cachedReplicants[i].id == id)
                {
                    statuses[i] = status;
                    return;
                }
            }
        }

        protected sealed override void Subscribe()
        {
            base.Subscribe();
            ResizeAndCache();
            // Rebuilding on every destroy event keeps array indices aligned with the live
            // replicants.
            DestroyObject.onDestroy += ResizeAndCache;
            Singleton<RALSADEXScenesManager>.Instance.onEarlyUnloadScenes += Unsubscribe;
        }

        protected sealed override void GetData(FlatBufferBuilder fbb)
        {
            int heldIndex = 0;
            int collisionIndex = 0;
            int collisionIdsOffset = 0;
            for (int i = 0; i < cachedReplicants.Length; i++)
            {
                cachedReplicants[i].SetTransformData();
                // Offsets are in bytes. With 13 body parts each replicant owns 156 position bytes
                // (13 x 3 floats x 4 bytes), so replicant 2 starts at byte 312, which is float 78.
                Buffer.BlockCopy(cachedReplicants[i].positions, 0, positions, i * numBytesPositions, numBytesPositions);
                Buffer.BlockCopy(cachedReplicants[i].rotations, 0, rotations, i * numBytesRotations, numBytesRotations);
                Buffer.BlockCopy(cachedReplicants[i].forwards, 0, forwards, i * numBytesPositions, numBytesPositions);
                // Covers body parts only, because numBodyParts also counts the root.
                for (int j = 0; j < numBodyParts - 1; j++)
                {
                    Buffer.BlockCopy(cachedReplicants[i].bodyParts[j].collisionListener.isCollisions, 0, isCollisions, collisionIndex, ReplicantCollisionListener.MAX_NUM_COLLISIONS);
                    Buffer.BlockCopy(cachedReplicants[i].bodyParts[j].collisionListener.collisionIDs, 0, collisionIDs, collisionIdsOffset, NUM_BYTES_COLLISION_IDS);
                    collisionIndex += ReplicantCollisionListener.MAX_NUM_COLLISIONS;
                    collisionIdsOffset += NUM_BYTES_COLLISION_IDS;
                }
                // Four ints per replicant: a flag and an object id for heldObjects[0], then the
                // same for heldObjects[1]; a 0 flag leaves its id slot unwritten.
                if (cachedReplicants[i].heldObjects[0] != null)
                {
                    heldObjects[heldIndex] = 1;
                    heldObjects[heldIndex + 1] = cachedReplicants[i].heldObjects[0].co.id;
                }
                else
                {
                    heldObjects[heldIndex] = 0;
                }

                if (cachedReplicants[i].heldObjects[1] != null)
                {
                    heldObjects[heldIndex + 2] = 1;
                    heldObjects[heldIndex + 3] = cachedReplicants[i].heldObjects[1].co.id;
                }
                else
                {
                    heldObjects[heldIndex + 2] = 0;
                }
                heldIndex += 4;
            }
            
            // numBodyParts is sent so the reader can split the flat arrays back into replicants.
            var data = Replicants.CreateReplicants(fbb, numBodyParts, Replicants.CreateIdsVectorBlock(fbb, replicantIDs), Replicants.CreatePositionsVectorBlock(fbb, positions), Replicants.CreateRotationsVectorBlock(fbb, rotations), Replicants.CreateForwardsVectorBlock(fbb, forwards), Replicants.CreateHeldVectorBlock(fbb, heldObjects), Replicants.CreateCollisionIdsVectorBlock(fbb, collisionIDs), Replicants.CreateIsCollisionsVectorBlock(fbb, isCollisions), Replicants.CreateStatusesVectorBlock(fbb, statuses));
            Replicants.FinishReplicantsBuffer(fbb, data);
            // Reset after the buffer is built, so a status set between sends goes out exactly
            // once.
            ResetStatuses();
        }

        private void ResizeAndCache()
        {
            cachedReplicants = SimulationManager.Instance.sceneRoot.GetCachedObjects().Where(co => co is T).Select(co => (T)co).ToArray();

            // The +1 is the replicant's root; wheelchair replicants, with 12 parts, give 13.
            numBodyParts = GetNumBodyParts() + 1;

            // Twelve bytes per Vector3 (three 4-byte floats) and sixteen per quaternion, matching
            // the byte offsets used in GetData.
            numBytesPositions = numBodyParts * 12;
            numBytesRotations = numBodyParts * 16;

            replicantIDs = new int[cachedReplicants.Length * numBodyParts];
            int index = 0;
            for (int i = 0; i < cachedReplicants.Length; i++)
            {
                replicantIDs[index] = cachedReplicants[i].id;
                index++;
                foreach (var bodyPart in cachedReplicants[i].bodyParts)
                {
                    replicantIDs[index] = bodyPart.id;
                    index++;
                }
            }

            positions = new float[cachedReplicants.Length * numBodyParts * 3];
            rotations = new float[cachedReplicants.Length * numBodyParts * 4];
            forwards = new float[cachedReplicants.Length * numBodyParts * 3];

            heldObjects = new int[cachedReplicants.Length * 4];

            collisionIDs = new int[cachedReplicants.Length * (numBodyParts - 1) * ReplicantCollisionListener.MAX_NUM_COLLISIONS];
            isCollisions = new bool[cachedReplicants.Length * (numBodyParts - 1) * ReplicantCollisionListener.MAX_NUM_COLLISIONS];
            
            // statusResets stays all zero and is copied over statuses after each send.
            statuses = new byte[cachedReplicants.Length];
            statusResets = new byte[cachedReplicants.Length];
        }

        private void ResetStatuses()
        {
            Buffer.BlockCopy(statusResets, 0, statuses, 0, statusResets.Length);
        }
    }
}
