/*
 * Flattens each physics hand of the Leap Motion rig into fixed-size arrays of bone transforms,
 * contact slots and joint angles, and serializes them with the rig's button presses as one
 * message. Subscribe must run first, because it sizes the collision arrays. AddBoneData advances
 * write cursors that GetData resets each frame, so bone order (15 joint bones, then the palm, for
 * each hand) fixes every slot.
 */
using System;
using FlatBuffers;
using Leap.Unity.Interaction.PhysicsHands;
using RALSADEX;
using RALSADEX.VR;

namespace RALSADEXInput
{
    public class SendLeapMotion : SendVrCommand<LeapMotionRig, SendLeapMotion>
    {
        /// <summary>
        /// Fifteen joint bones plus the palm; the arrays hold two hands' worth.
        /// </summary>
        private const int NUM_BONES_PER_HAND = 16;
        /// <summary>
        /// Equals the sum of DOFS: five groups of 3, 1 and 1.
        /// </summary>
        private const int NUM_ANGLES_PER_HAND = 25;

        public int max_num_collisions_per_bone = 5;
        private float[] positions = new float[3 * NUM_BONES_PER_HAND * 2];
        private float[] rotations = new float[4 * NUM_BONES_PER_HAND * 2];
        private float[] forwards = new float[3 * NUM_BONES_PER_HAND * 2];

        private int[] collisionIDs = new int[0];

        private bool[] isCollisions = new bool[0];

        private float[] angles = new float[NUM_ANGLES_PER_HAND * 2];

        /// <summary>
        /// Angle count per joint, in joint order; a joint's angles occupy that many consecutive
        /// slots in angles.
        /// </summary>
        private static readonly int[] DOFS = {3, 1, 1, 3, 1, 1, 3, 1, 1, 3, 1, 1, 3, 1, 1};

        private bool[] falses = new bool[0];

        private int vector3Index;
        private int quaternionIndex;
        private int indexCollisions;
        private int indexAngles;

        private bool exists;
        private int id;
        private int numCollisions;
        
        protected override void Subscribe()
        {
            base.Subscribe();
            // The public field is read here for sizing, and each bone later reserves that many
            // slots, so 5 gives 16*5*2 = 160.
            collisionIDs = new int[NUM_BONES_PER_HAND*max_num_collisions_per_bone*2];
            isCollisions = new bool[NUM_BONES_PER_HAND*max_num_collisions_per_bone*2];
            falses = new bool [NUM_BONES_PER_HAND*max_num_collisions_per_bone*2];
        }

        protected override void GetData(FlatBufferBuilder fbb)
        {
            // A bool is one byte, so this clears every contact flag before this frame's contacts
            // are set.
            Buffer.BlockCopy(falses, 0, isCollisions, 0, falses.Length);
            
            vector3Index = 0;
            quaternionIndex = 0;
            indexCollisions = 0;
            indexAngles = 0;

            for (int i = 0; i < rig.physicsHands.Length; i++)
            {
                PhysicsHand.Hand physicsHand = rig.physicsHands[i].GetPhysicsHand();
                for (int j = 0; j < 15; j++)
                {
                    AddBoneData(physicsHand.jointBones[j]);
                    // A joint with no degrees of freedom still consumes its slots, which keeps
                    // later joints at fixed positions.
                    if (physicsHand.jointBodies[j].dofCount == 0)
                    {
                        indexAngles += DOFS[j];
                        continue;
                    }

                    for (int k = 0; k < DOFS[j]; k++)
                    {
                        angles[indexAngles] = physicsHand.jointBodies[j].jointPosition[k];
                        indexAngles++;
                    }
                }
                    
                AddBoneData(physicsHand.palmBone);
            }

            var data = FBOutput.LeapMotion.CreateLeapMotion(fbb, FBOutput.LeapMotion.CreatePositionsVectorBlock(fbb, positions), FBOutput.LeapMotion.CreateRotationsVectorBlock(fbb, rotations), FBOutput.LeapMotion.CreateForwardsVectorBlock(fbb, forwards), FBOutput.LeapMotion.CreateCollisionsIdsVectorBlock(fbb, collisionIDs), FBOutput.LeapMotion.CreateIsCollisionsVectorBlock(fbb, isCollisions), FBOutput.LeapMotion.CreateAnglesVectorBlock(fbb, angles), FBOutput.LeapMotion.CreateButtonsVectorBlock(fbb, rig.buttonPresses));
            FBOutput.LeapMotion.FinishLeapMotionBuffer(fbb, data);
            // Cleared after serializing, so each press is sent in one message only.
            for (int i = 0; i < rig.buttonPresses.Length; i++)
            {
                rig.buttonPresses[i] = false;
            }
        }

        private void AddBoneData(PhysicsBone bone)
        {
            positions[vector3Index] = bone.transform.position.x;
            positions[vector3Index + 1] = bone.transform.position.y;
            positions[vector3Index + 2] = bone.transform.position.z;

            rotations[quaternionIndex] = bone.transform.rotation.x;
            rotations[quaternionIndex + 1] = bone.transform.rotation.y;
            rotations[quaternionIndex + 2] = bone.transform.rotation.z;
            rotations[quaternionIndex + 3] = bone.transform.rotation.w;

            forwards[vector3Index] = bone.transform.forward.x;
            forwards[vector3Index + 1] = bone.transform.forward.y;
            forwards[vector3Index + 2] = bone.transform.forward.z;

            vector3Index += 3;
            quaternionIndex += 4;

            numCollisions = 0;
            foreach (var contact in bone.ContactingObjects)
            {
                // Contacts beyond the per-bone limit are dropped.
                if (numCollisions >= max_num_collisions_per_bone)
                {
                    break;
                }

                // Objects the scene root does not know leave their flag false but still count
                // toward the limit.
                id = SimulationManager.Instance.sceneRoot.GetObjectID(contact.gameObject, out exists);
                if (exists)
                {
                    isCollisions[indexCollisions + numCollisions] = true;
                    collisionIDs[indexCollisions + numCollisions] = id;
                }

                numCollisions++;
            }

            // Each bone owns a fixed block whatever its contact count: with 5, bone 3 of the first
            // hand starts at slot 15 and the second hand's palm at 155.
            indexCollisions += max_num_collisions_per_bone;
        }
    }
}
