/*
 * Extends the robot cache with the Magnebot component found on the robot's root GameObject.
 */
using UnityEngine;

namespace RALSADEX.Robotics
{
    /// RALSADEX's Magnebot robot.
    public class CachedMagnebot : CachedRobot
    {
        public readonly Magnebot magnebot;

        public CachedMagnebot(GameObject go, int id): base(go, id)
        {
            magnebot = go.GetComponent<Magnebot>();
        }
    }
}
