/*
 * Sends per-frame robot state gathered from RobotManager: each robot root's immovable flag and
 * pose, and each articulation body's sleeping state, position and joint positions. ResizeAndCache
 * asks RobotManager to rebuild its caches, then sizes the local arrays to match. GetData reads
 * rm.cachedRobots and rm.cachedArticulationBodies in that same order. The resize runs on subscribe
 * and after each object destroy, and the early scene unload calls Unsubscribe.
 */
using FlatBuffers;
using System;
using RALSADEX;
using RALSADEX.Robotics;
using UnityEngine;
using UnityEngine.U2D;

namespace RALSADEXInput
{
    public class SendDynamicRobots : SendSingleDataCommand<SendDynamicRobots>
    {
        private bool[] immovable = new bool[0];
        /// <summary>
        /// Ten floats per robot: position xyz, rotation quaternion xyzw, then forward vector xyz.
        /// </summary>
        private float[] transforms = new float[0];
        /// <summary>
        /// Six floats per articulation body: position xyz, then up to three joint positions.
        /// </summary>
        private float[] joints = new float[0];
        private bool[] sleeping = new bool[0];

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
            // Runs first because the array lengths below are read from the rebuilt caches.
            Singleton<RobotManager>.Instance.ResizeAndCache();

            immovable = new bool[Singleton<RobotManager>.Instance.cachedRobots.Length];
            transforms = new float[Singleton<RobotManager>.Instance.cachedRobots.Length * 10];
            joints = new float[Singleton<RobotManager>.Instance.cachedArticulationBodies.Length * 6];
            // One flag per articulation body, sharing its index with the 6-float blocks in joints.
            sleeping = new bool[Singleton<RobotManager>.Instance.cachedArticulationBodies.Length];
        }

        protected override void GetData(FlatBufferBuilder fbb)
        {
            var rm = Singleton<RobotManager>.Instance;

            var transformsI = 0;
            for (int i = 0; i < rm.cachedRobots.Length; i++)
            {
                immovable[i] = rm.cachedRobots[i].root.immovable;
                transforms[transformsI] = rm.cachedRobots[i].go.transform.position.x;
                transforms[transformsI + 1] = rm.cachedRobots[i].go.transform.position.y;
                transforms[transformsI + 2] = rm.cachedRobots[i].go.transform.position.z;
                transforms[transformsI + 3] = rm.cachedRobots[i].go.transform.rotation.x;
                transforms[transformsI + 4] = rm.cachedRobots[i].go.transform.rotation.y;
                transforms[transformsI + 5] = rm.cachedRobots[i].go.transform.rotation.z;
                transforms[transformsI + 6] = rm.cachedRobots[i].go.transform.rotation.w;
                transforms[transformsI + 7] = rm.cachedRobots[i].go.transform.forward.x;
                transforms[transformsI + 8] = rm.cachedRobots[i].go.transform.forward.y;
                transforms[transformsI + 9] = rm.cachedRobots[i].go.transform.forward.z;
                // Robot i starts at 10*i, so robot 2 starts at 20.
                transformsI += 10;
            }

            var jointsI = 0;
            for (int i = 0; i < rm.cachedArticulationBodies.Length; i++)
            {
                sleeping[i] = rm.cachedArticulationBodies[i].articulationBody.IsSleeping();
                joints[jointsI] = rm.cachedArticulationBodies[i].go.transform.position.x;
                joints[jointsI + 1] = rm.cachedArticulationBodies[i].go.transform.position.y;
                joints[jointsI + 2] = rm.cachedArticulationBodies[i].go.transform.position.z;
                // degreesOfFreedomCounts is indexed like cachedArticulationBodies. A body with one
                // degree of freedom writes slot 3 only and leaves slots 4 and 5 untouched.
                for (int j = 0; j < rm.degreesOfFreedomCounts[i]; j++)
                {
                    joints[jointsI + 3 + j] = rm.cachedArticulationBodies[i].articulationBody.jointPosition[j];
                }

                // The stride is fixed at 6 whatever the degrees of freedom, so body i always
                // starts at 6*i.
                jointsI += 6;
            }

            FBOutput.DynamicRobots.FinishDynamicRobotsBuffer(fbb, FBOutput.DynamicRobots.CreateDynamicRobots(fbb,
                FBOutput.DynamicRobots.CreateImmovableVectorBlock(fbb, immovable),
                FBOutput.DynamicRobots.CreateTransformsVectorBlock(fbb, transforms),
                FBOutput.DynamicRobots.CreateJointsVectorBlock(fbb, joints),
                FBOutput.DynamicRobots.CreateSleepingVectorBlock(fbb, sleeping)));
        }
    }
}
