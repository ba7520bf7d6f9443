/*
 * Samples every cached drone on each call: whether its motor is on, and where a straight-down ray
 * from it first hits something. The results are packed into a Drones FlatBuffer. Subscribe gathers
 * the drones and sizes the parallel arrays; GetData refills them by index and serializes them.
 * Subscribe also hooks itself to DestroyObject.onDestroy and hooks Unsubscribe to the early scene
 * unload, and Unsubscribe removes both handlers.
 */
using FlatBuffers;
using System.Linq;
using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Arrays are sized on subscribe and again after each destroy; drones added later are not
    /// included until then.
    /// </summary>
    public class SendDrones : SendSingleDataCommand<SendDrones>
    {
        /// <summary>
        /// drones, ids, motorOns and raycastHits share one index; raycasts holds three floats per
        /// drone, starting at 3*i.
        /// </summary>
        private CachedDrone[] drones;
        private int[] ids;
        private bool[] motorOns;
        private bool[] raycastHits;
        private float[] raycasts;
        /// <summary>
        /// hit and point are reused as scratch targets across calls instead of being declared per
        /// iteration.
        /// </summary>
        private RaycastHit hit;
        private Vector3 point;
        
        protected override void Subscribe()
        {
            base.Subscribe();
            drones = SimulationManager.Instance.sceneRoot.GetCachedObjects().Where(co => co is CachedDrone)
                .Select(co => (CachedDrone)co).ToArray();
            ids = drones.Select(d => d.id).ToArray();
            motorOns = new bool[ids.Length];
            raycastHits = new bool[ids.Length];
            raycasts = new float[ids.Length * 3];
            // A destroy subscribes again, which leaves out destroyed drones. Each handler is
            // removed before it is added, so that this adds it once.
            DestroyObject.onDestroy -= Subscribe;
            DestroyObject.onDestroy += Subscribe;
            RALSADEXScenesManager.Instance.onEarlyUnloadScenes -= Unsubscribe;
            RALSADEXScenesManager.Instance.onEarlyUnloadScenes += Unsubscribe;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            RALSADEXScenesManager.Instance.onEarlyUnloadScenes -= Unsubscribe;
            DestroyObject.onDestroy -= Subscribe;
        }
        
        protected override void GetData(FlatBufferBuilder fbb)
        {
            var rayIndex = 0;
            for (int i = 0; i < ids.Length; i++)
            {
                motorOns[i] = drones[i].drone.motorOn;
                // Infinite range, so a miss means nothing lies below the drone.
                if (Physics.Raycast(drones[i].go.transform.position, Vector3.down, out hit, Mathf.Infinity))
                {
                    raycastHits[i] = true;
                    point = hit.point;
                    raycasts[rayIndex] = point.x;
                    raycasts[rayIndex + 1] = point.y;
                    raycasts[rayIndex + 2] = point.z;
                }
                else
                {
                    // On a miss the three floats at this slot keep their previous values (zero if
                    // never written), so raycastHits is what tells the receiver whether they hold
                    // a point.
                    raycastHits[i] = false;
                }
                // Advances on hit or miss alike, so drone i's point always sits at 3*i; drone 2
                // starts at index 6.
                rayIndex += 3;
            }
            
            FBOutput.Drones.FinishDronesBuffer(fbb, FBOutput.Drones.CreateDrones(fbb,
                FBOutput.Drones.CreateIdsVectorBlock(fbb, ids),
                FBOutput.Drones.CreateMotorOnVectorBlock(fbb, motorOns),
                FBOutput.Drones.CreateRaycastHitsVectorBlock(fbb, raycastHits),
                FBOutput.Drones.CreateRaycastsVectorBlock(fbb, raycasts)));
        }
    }
}
