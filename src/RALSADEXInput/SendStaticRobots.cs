/*
 * Describes each cached robot in one StaticRobot buffer per robot. The buffer holds the robot's id
 * and its index in the RobotManager cache, a joint entry for every articulation body (name, id,
 * parent, mass, root and immovable flags, segmentation color, joint type and drives), and an entry
 * for every non-joint body. It also holds a table pairing body ids with their index in the global
 * articulation body cache. GetOutputData refreshes the RobotManager cache before reading it, and
 * GetDrive turns one Unity ArticulationDrive into an output drive entry.
 */
using System.Collections.Generic;
using FBOutput;
using FlatBuffers;
using NetMQ;
using RALSADEX;
using RALSADEX.Robotics;
using UnityEngine;
using Color = FBOutput.Color;
using DriveAxis = RALSADEX.Robotics.DriveAxis;
using JointDrive = FBOutput.JointDrive;

namespace RALSADEXInput
{
    /// <summary>Sends basic data for all robots, such as names, IDs, masses, and drives.</summary>
    public class SendStaticRobots : SendDataCommand<SendStaticRobots>
    {
        /// <summary>
        /// Mapping the enum value from Unity to Python. 
        /// See: https://docs.unity3d.com/ScriptReference/ArticulationJointType.html
        /// </summary>
        private static readonly Dictionary<ArticulationJointType, JointType> JointTypes = new Dictionary<ArticulationJointType, JointType>()
        {
            {ArticulationJointType.FixedJoint, JointType.fixed_joint},
            {ArticulationJointType.PrismaticJoint, JointType.prismatic},
            {ArticulationJointType.RevoluteJoint, JointType.revolute},
            {ArticulationJointType.SphericalJoint, JointType.spherical}
        };

        protected sealed override void GetOutputData(ref NetMQMessage data)
        {
            // Refresh and cache all of the robots and articulation bodies in the scene.
            Singleton<RobotManager>.Instance.ResizeAndCache();
            
            // Iterate through all of the robots in the scene.
            for (var i = 0; i < Singleton<RobotManager>.Instance.cachedRobots.Length; i++)
            {
                CachedRobot cachedRobot = Singleton<RobotManager>.Instance.cachedRobots[i];
                
                // Create the serialized ArticulationBodies and Drives.
                ArticulationBody root = cachedRobot.root;
                // One builder per robot; every string, drive and child table below is written into
                // it before the robot table that references their offsets.
                var fbb = new FlatBufferBuilder(1);
                // Both offset arrays are sized from the cached dictionaries and filled in
                // iteration order using j, which is reset between the two loops.
                Offset<StaticRobotJoint>[] staticRobotJointsOffsets = new Offset<StaticRobotJoint>[cachedRobot.articulationBodies.Count];
                Offset<StaticRobotNonMoving>[] staticRobotNonMovingOffsets = new Offset<StaticRobotNonMoving>[cachedRobot.nonJointBodies.Count];
                
                // Iterate through each articulation body in the robot.
                var j = 0;
                foreach (CachedArticulationBody cachedArticulationBody in cachedRobot.articulationBodies.Values)
                {
                    // The name string is created before StartStaticRobotJoint because no string or
                    // vector can be built while a table is open.
                    var name = fbb.CreateString(cachedArticulationBody.go.name);
                    // Stays -1 when the body has no transform parent or when its parent is not one
                    // of this robot's articulation bodies.
                    int parentId = -1;
                    if (cachedArticulationBody.articulationBody.transform.parent != null)
                    {
                        // Linear search over the robot's bodies for the one whose transform is the
                        // parent, so this step is quadratic in the number of bodies per robot.
                        foreach (CachedArticulationBody ab in cachedRobot.articulationBodies.Values)
                        {
                            if (ab.articulationBody.transform.Equals(cachedArticulationBody.articulationBody.transform
                                .parent))
                            {
                                parentId = ab.id;
                                break;
                            }
                        }
                    }
                    Offset<JointDrive>[] xyzDrives;
                    // The drive count follows the joint type: a fixed joint gets none, a spherical
                    // joint gets all three axes, and any other type gets the single drive on the
                    // body's cached axis.
                    if (cachedArticulationBody.articulationBody.jointType == ArticulationJointType.FixedJoint)
                        xyzDrives = new Offset<JointDrive>[0];
                    else if (cachedArticulationBody.articulationBody.jointType == ArticulationJointType.SphericalJoint)
                    {
                        xyzDrives = new Offset<JointDrive>[3];
                        xyzDrives[0] = GetDrive(ref fbb, cachedArticulationBody.articulationBody.xDrive, DriveAxis.x);
                        xyzDrives[1] = GetDrive(ref fbb, cachedArticulationBody.articulationBody.yDrive, DriveAxis.y);
                        xyzDrives[2] = GetDrive(ref fbb, cachedArticulationBody.articulationBody.zDrive, DriveAxis.z);
                    }
                    else
                    {
                        xyzDrives = new Offset<JointDrive>[1];
                        ArticulationDrive drive;
                        // Any axis other than x or y falls through to the z drive.
                        if (cachedArticulationBody.axis == DriveAxis.x)
                            drive = cachedArticulationBody.articulationBody.xDrive;
                        else if (cachedArticulationBody.axis == DriveAxis.y)
                            drive = cachedArticulationBody.articulationBody.yDrive;
                        else
                            drive = cachedArticulationBody.articulationBody.zDrive;
                        xyzDrives[0] = GetDrive(ref fbb, drive, cachedArticulationBody.axis);
                    }
                    var drives = StaticRobotJoint.CreateDrivesVector(fbb, xyzDrives);
                    StaticRobotJoint.StartStaticRobotJoint(fbb);
                    StaticRobotJoint.AddName(fbb, name);
                    StaticRobotJoint.AddDrives(fbb, drives);
                    StaticRobotJoint.AddId(fbb, cachedArticulationBody.id);
                    StaticRobotJoint.AddImmovable(fbb, cachedArticulationBody.articulationBody.immovable);
                    StaticRobotJoint.AddMass(fbb, cachedArticulationBody.articulationBody.mass);
                    // True only for the body that is the robot's cached root.
                    StaticRobotJoint.AddRoot(fbb, cachedArticulationBody.articulationBody.Equals(root));
                    StaticRobotJoint.AddParentId(fbb, parentId);
                    // Color channels are scaled to 0–255 and truncated by the int cast: a channel
                    // of 0.5 becomes 127 and 1.0 becomes 255.
                    StaticRobotJoint.AddSegmentationColor(fbb, Color.CreateColor(fbb, (int)(cachedArticulationBody.color.r * 255), (int)(cachedArticulationBody.color.g * 255), (int)(cachedArticulationBody.color.b * 255)));
                    // A joint type missing from JointTypes makes this indexer throw
                    // KeyNotFoundException.
                    StaticRobotJoint.AddJointType(fbb, JointTypes[cachedArticulationBody.articulationBody.jointType]);
                    staticRobotJointsOffsets[j] = StaticRobotJoint.EndStaticRobotJoint(fbb);
                    j++;
                }
                j = 0;
                foreach (CachedObject cachedObjectBase in cachedRobot.nonJointBodies.Values)
                {
                    var name = fbb.CreateString(cachedObjectBase.go.name);
                    StaticRobotNonMoving.StartStaticRobotNonMoving(fbb);
                    StaticRobotNonMoving.AddName(fbb, name);
                    StaticRobotNonMoving.AddId(fbb, cachedObjectBase.id);
                    StaticRobotNonMoving.AddSegmentationColor(fbb, Color.CreateColor(fbb, (int)(cachedObjectBase.color.r * 255), (int)(cachedObjectBase.color.g * 255), (int)(cachedObjectBase.color.b * 255)));
                    staticRobotNonMovingOffsets[j] = StaticRobotNonMoving.EndStaticRobotNonMoving(fbb);
                    j++;
                }
                
                // Two ints per body of this robot: its id followed by its index k in
                // RobotManager.cachedArticulationBodies. For example, if this robot's bodies sit
                // at global indices 3 and 4 with ids 10 and 11, the array is [10, 3, 11, 4].
                var jointIndices = new int[cachedRobot.articulationBodies.Count * 2];
                var jointIndicesI = 0;
                // Scans the whole global cache and keeps only the entries whose robotID matches
                // this robot.
                for (var k = 0; k < Singleton<RALSADEX.Robotics.RobotManager>.Instance.cachedArticulationBodies.Length; k++)
                {
                    if (Singleton<RALSADEX.Robotics.RobotManager>.Instance.cachedArticulationBodies[k].robotID != cachedRobot.id)
                        continue;
                    jointIndices[jointIndicesI] = Singleton<RALSADEX.Robotics.RobotManager>.Instance.cachedArticulationBodies[k].id;
                    jointIndices[jointIndicesI + 1] = k;
                    jointIndicesI += 2;
                }

                // Serialize the robot data.
                StaticRobot.FinishStaticRobotBuffer(fbb,
                    StaticRobot.CreateStaticRobot(fbb, cachedRobot.id, i,
                        StaticRobot.CreateJointIndicesVectorBlock(fbb, jointIndices),
                        StaticRobot.CreateJointsVector(fbb, staticRobotJointsOffsets),
                        StaticRobot.CreateNonMovingVector(fbb, staticRobotNonMovingOffsets)));
                data.Append(fbb.SizedByteArray());
            }
        }

        /// <summary>
        /// Converts the robot axis enum to the output enum, sending any value other than x or y as
        /// z, and packs the drive's limits, stiffness, damping and force limit into one entry.
        /// </summary>
        private static Offset<JointDrive> GetDrive(ref FlatBufferBuilder fbb, ArticulationDrive drive, DriveAxis axis)
        {
            FBOutput.DriveAxis outputAxis;
            if (axis == DriveAxis.x)
                outputAxis = FBOutput.DriveAxis.x;
            else if (axis == DriveAxis.y)
                outputAxis = FBOutput.DriveAxis.y;
            else
                outputAxis = FBOutput.DriveAxis.z;
            // The limits flag is false only when both lower and upper limit are zero; for example,
            // limits of -45 and 45, or 0 and 90, set it true.
            return JointDrive.CreateJointDrive(fbb, drive.lowerLimit != 0 || drive.upperLimit != 0, drive.lowerLimit,
                drive.upperLimit, drive.stiffness, drive.damping, drive.forceLimit, outputAxis);
        }
    }
}
