/*
 * Flattens the scene's robots into arrays: the robots, all their articulation bodies in robot
 * order, and each body's degree-of-freedom count at the same index. The arrays are snapshots, so
 * ResizeAndCache must run again after robots change.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RALSADEX.Robotics
{
    /// Cache robot data.
    public class RobotManager : Singleton<RobotManager>
    {
        [HideInInspector] public CachedArticulationBody[] cachedArticulationBodies; // Caches the list of cachedArticulationBodies.
        [HideInInspector] public CachedRobot[] cachedRobots; // Caches the list of cachedRobots.
        [HideInInspector] public int[] degreesOfFreedomCounts; // Caches the list of degreesOfFreedomCounts.

        public void ResizeAndCache()
        {
            cachedRobots = SimulationManager.Instance.sceneRoot.robots.Values.ToArray();
            var articulationBodies = new List<CachedArticulationBody>();
            for (var i = 0; i < cachedRobots.Length; i++)
                articulationBodies.AddRange(cachedRobots[i].articulationBodies.Values);
            cachedArticulationBodies = articulationBodies.ToArray();
            // Parallel to cachedArticulationBodies. Example: two robots with 3 and 2 bodies give
            // five entries, and index 3 is the second robot's first body.
            degreesOfFreedomCounts = cachedArticulationBodies.Select(a => a.articulationBody.dofCount).ToArray();
        }
    }
}
