using UnityEngine;
using RALSADEX.Robotics;

namespace RALSADEXInput
{
    /// <summary>
    /// A command for a target joint (i.e. prismatic, revolute, or spherical with a drive).
    /// </summary>
    public abstract class RobotJointTargetCommand : RobotJointCommand
    {

        /// <summary>
        /// Get this articulation body joint's type.
        /// </summary>
        /// <returns></returns>
        protected abstract ArticulationJointType GetJointType();

        /// <summary>
        /// Validate that the joint exists and is the correct type.
        /// </summary>
        /// <param name="robot">The robot.</param>
        /// <returns>True if the joint exists and is the correct type.</returns>
        protected sealed override bool IsValidJoint(CachedRobot robot)
        {
            // The base checks run first, so the type check below can index articulationBodies
            // without a missing key.
            if (!base.IsValidJoint(robot))
                return false;
            ArticulationJointType jointType = GetJointType();
            // For example, a revolute target sent to a prismatic joint is logged and skipped
            // rather than applied to the wrong drive.
            if (robot.articulationBodies[joint_id].articulationBody.jointType != jointType)
            {
                SendLogMessages.LogError("Can't set target for joint " + joint_id + " because it isn't a " + jointType, GetType());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Set an axis' drive target.
        /// </summary>
        /// <param name="cab">The cached articulation body joint.</param>
        /// <param name="target">The target. If the joint is spherical, this is in radians.</param>
        protected void SetDriveTarget(CachedArticulationBody cab, float target)
        {
            // ArticulationDrive is a struct, so it is copied out, changed and written back;
            // setting the target on the copy alone would have no effect.
            ArticulationDrive drive;
            if (cab.axis == DriveAxis.x)
                drive = cab.articulationBody.xDrive;
            else if (cab.axis == DriveAxis.y)
                drive = cab.articulationBody.yDrive;
            else
                drive = cab.articulationBody.zDrive;
            drive.target = target;
            // Only the single axis cached on the joint is driven; the other two drives are left
            // unchanged.
            if (cab.axis == DriveAxis.x)
                cab.articulationBody.xDrive = drive;
            else if (cab.axis == DriveAxis.y)
                cab.articulationBody.yDrive = drive;
            else
                cab.articulationBody.zDrive = drive;
        }
    }
}
