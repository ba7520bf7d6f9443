using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Re-assign an articulation body's joint ID, determined by the current joint name.
    /// </summary>
    public class SetRobotJointId : RobotCommand
    {
        /// <summary>
        /// The name of the joint GameObject.
        /// </summary>
        public string joint_name;
        /// <summary>
        /// The new ID.
        /// </summary>
        public int joint_id;

        protected override void DoRobot(CachedRobot robot)
        {
            bool found = false;
            int oldId = 0;
            // The first joint whose GameObject name matches is used, so when names repeat the
            // later matches are never renamed.
            foreach (int bodyId in robot.articulationBodies.Keys)
            {
                if (robot.articulationBodies[bodyId].go.name == joint_name)
                {
                    found = true;
                    oldId = bodyId;
                    break;
                }
            }
            if (found)
            {
                // Nothing to do when the ID is unchanged; without this, the Add and Remove below
                // would delete the entry.
                if (oldId == joint_id)
                    return;
                CachedArticulationBody cachedArticulationBody = robot.articulationBodies[oldId];
                cachedArticulationBody.id = joint_id;
                // Add runs before Remove so the body is never missing from the dictionary. If
                // joint_id already belongs to another joint, Add throws.
                robot.articulationBodies.Add(joint_id, cachedArticulationBody);
                robot.articulationBodies.Remove(oldId);
            }
            else
                SendLogMessages.LogError("Joint " + joint_name + " not found for robot " + id, this.GetType());
        }
    }
}
