/*
 * Sets a spherical joint's three reduced-space positions directly from angles in degrees, once the
 * base classes confirm the robot exists, the joint is movable and it is spherical.
 */
using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Set an spherical articulation body joint position.
    /// </summary>
    public class SetSphericalAngles : SetRobotJointPositionCommand
    {
        /// <summary>
        /// Angle per axis.
        /// </summary>
        public Vector3 angles;

        protected override void DoArticulationBody(CachedArticulationBody cab)
        {
            ArticulationReducedSpace jointPosition = cab.articulationBody.jointPosition;
            // Degrees become radians, the unit jointPosition uses; 90 becomes about 1.5708.
            jointPosition[0] = Mathf.Deg2Rad * angles.x;
            jointPosition[1] = Mathf.Deg2Rad * angles.y;
            jointPosition[2] = Mathf.Deg2Rad * angles.z;
            cab.articulationBody.jointPosition = jointPosition;
        }

        protected override ArticulationJointType GetJointType()
        {
            return ArticulationJointType.SphericalJoint;
        }
    }
}
