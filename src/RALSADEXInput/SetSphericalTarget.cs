using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Set a spherical articulation body joint target. This requires a drive on the joint.
    /// </summary>
    public class SetSphericalTarget : RobotJointTargetCommand
    {
        /// <summary>
        /// The target per axis in radians.
        /// </summary>
        public Vector3 target;

        protected override ArticulationJointType GetJointType()
        {
            return ArticulationJointType.SphericalJoint;
        }

        protected override void DoArticulationBody(CachedArticulationBody cab)
        {
            // Each drive struct is copied, changed and written back separately; unlike
            // SetSphericalAngles, no degree conversion is applied.
            ArticulationDrive x = cab.articulationBody.xDrive;
            x.target = target.x;
            cab.articulationBody.xDrive = x;
            ArticulationDrive y = cab.articulationBody.yDrive;
            y.target = target.y;
            cab.articulationBody.yDrive = y;
            ArticulationDrive z = cab.articulationBody.zDrive;
            z.target = target.z;
            cab.articulationBody.zDrive = z;
        }
    }
}
