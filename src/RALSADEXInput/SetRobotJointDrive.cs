using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// Set a drive for a prismatic, revolute, or spherical articulation body joint.
    /// </summary>
    public class SetRobotJointDrive : RobotJointCommand
    {
        /// <summary>
        /// The drive axis.
        /// </summary>
        public DriveAxis axis;
        /// <summary>
        /// The lower limit.
        /// </summary>
        public float lower_limit;
        /// <summary>
        /// The upper limit.
        /// </summary>
        public float upper_limit;
        /// <summary>
        /// The force limit.
        /// </summary>
        public float force_limit = 3;
        /// <summary>
        /// Lower values allow the drive to be pushed further away from its target.
        /// </summary>
        public float stiffness = 1000;
        /// <summary>
        /// A higher value will counteract spring forces causing the drive's target to be overshot.
        /// </summary>
        public float damping = 300;

        /// <summary>
        /// The drive struct is copied out, changed and reassigned to the same axis it came from.
        /// </summary>
        protected override void DoArticulationBody(CachedArticulationBody cab)
        {
            ArticulationDrive drive;
            // Any axis that is not x or y falls through to the z drive.
            if (axis == DriveAxis.x)
                drive = cab.articulationBody.xDrive;
            else if (axis == DriveAxis.y)
                drive = cab.articulationBody.yDrive;
            else
                drive = cab.articulationBody.zDrive;
            // All five fields are overwritten together, so a value left out of the command resets
            // to the field default, for example a force limit of 3.
            drive.lowerLimit = lower_limit;
            drive.upperLimit = upper_limit;
            drive.forceLimit = force_limit;
            drive.stiffness = stiffness;
            drive.damping = damping;
            if (axis == DriveAxis.x)
                cab.articulationBody.xDrive = drive;
            else if (axis == DriveAxis.y)
                cab.articulationBody.yDrive = drive;
            else
                cab.articulationBody.zDrive = drive;
        }
    }
}
