/*
 * Appends one RobotJointVelocities buffer per robot in the scene root. Each buffer holds the
 * robot's id and, for every articulation body, its id, sleep state, linear velocity and angular
 * velocity as three-float vectors.
 */
using FlatBuffers;
using FBOutput;

namespace RALSADEXInput
{
    /// <summary>Sends the joint angular velocities of all robots in the scene.</summary>
    public class SendRobotJointVelocities : SendDataCommand<SendRobotJointVelocities>
    {
        // Pre-created arrays to avoid allocations during runtime
        private static float[] xyz = new float[3];

        protected override void GetOutputData(ref NetMQ.NetMQMessage data)
        {
            foreach (var robot in RALSADEX.SimulationManager.Instance.sceneRoot.robots.Values)
            {
                // A fresh builder per robot, so each robot becomes its own message frame.
                var fb = new FlatBufferBuilder(1);
                RobotJointVelocities.StartJointsVector(fb, robot.articulationBodies.Count);
                // Sized to the body count and filled in the dictionary's iteration order through
                // offsetIndex.
                var jointOffsets = new Offset<JointVelocities>[robot.articulationBodies.Count];
                var offsetIndex = 0;
                foreach (var articulationBody in robot.articulationBodies.Values)
                {
                    // xyz is reused for both vectors: each CreateVectorBlock call copies the
                    // current values into the builder, so overwriting xyz with the angular
                    // velocity does not change the stored linear velocity.
                    for (var i = 0; i < xyz.Length; i++)
                        xyz[i] = articulationBody.articulationBody.velocity[i];
                    var velocity = JointVelocities.CreateVelocityVectorBlock(fb, xyz);
                    for (var i = 0; i < xyz.Length; i++)
                        xyz[i] = articulationBody.articulationBody.angularVelocity[i];
                    var angularVelocity = JointVelocities.CreateAngularVelocityVectorBlock(fb, xyz);
                    // Both vector blocks are created before the table is started, because
                    // FlatBuffers does not allow building a vector while a table is open.
                    JointVelocities.StartJointVelocities(fb);
                    JointVelocities.AddId(fb, articulationBody.id);
                    JointVelocities.AddSleeping(fb, articulationBody.articulationBody.IsSleeping());
                    JointVelocities.AddVelocity(fb, velocity);
                    JointVelocities.AddAngularVelocity(fb, angularVelocity);
                    jointOffsets[offsetIndex] = JointVelocities.EndJointVelocities(fb);
                    offsetIndex++;
                }
                var joints = RobotJointVelocities.CreateJointsVector(fb, jointOffsets);
                RobotJointVelocities.StartRobotJointVelocities(fb);
                RobotJointVelocities.AddId(fb, robot.id);
                RobotJointVelocities.AddJoints(fb, joints);
                RobotJointVelocities.FinishRobotJointVelocitiesBuffer(fb, RobotJointVelocities.EndRobotJointVelocities(fb));
                data.Append(fb.SizedByteArray());
            }
        }
    }
}
