using System.Collections.Generic;
using System.Linq;
using Google.FlatBuffers;
using Xunit;
using static RALSADEX.Tests.Controller;

namespace RALSADEX.Tests
{
    public class RobotTests
    {
        // Commands in single quotes, made JSON here.
        private static string Q(string json) => json.Replace('\'', '"');

        private static string Scene => $"{{'$type':'add_scene','name':'room','url':'{Bundle("robot")}'}}";

        private static string Add(string type, string bundle, int id, float x, float y) =>
            $"{{'$type':'{type}','name':'{bundle}','url':'{Bundle(bundle)}','id':{id},'position':{{'x':{x},'y':{y},'z':0}}}}";

        // A room, the log, and robot 3 at the origin with its shoulder renamed to joint 100 and its slider to 101.
        private static List<byte[]> Start(Controller c, string more = "") =>
            c.Send(Q("{'$type':'send_log_messages'}," + Scene + "," + Add("add_robot", "robot", 3, 0, 0) + more +
                ",{'$type':'set_robot_joint_id','id':3,'joint_name':'shoulder_link','joint_id':100},{'$type':'set_robot_joint_id','id':3,'joint_name':'slider','joint_id':101}"));

        private static string Errors(List<byte[]> frames) => string.Join("|", Of(frames, "logm").Where(f => Byte(Root(f), 0) == 4).Select(f => String(Root(f), 2)));

        private static bool[] Bools(Table t, int slot)
        {
            int start = t.__vector(Offset(t, slot));
            return Enumerable.Range(0, Length(t, slot)).Select(i => t.bb.Get(start + i) != 0).ToArray();
        }

        // The i-th table of a vector of tables.
        private static Table Item(Table t, int slot, int i) => new Table(t.__indirect(t.__vector(Offset(t, slot)) + 4 * i), t.bb);

        private static Table Joint(Table robot, int id) => Enumerable.Range(0, Length(robot, 3)).Select(i => Item(robot, 3, i)).First(j => Int(j, 2) == id);

        // The first of a joint's six floats in DynamicRobots, by the (id, index) pairs of StaticRobot.
        private static int Slot(List<byte[]> frames, int id)
        {
            var pairs = Of(frames, "srob").SelectMany(f => Ints(Root(f), 2)).ToArray();
            return 6 * pairs[Enumerable.Range(0, pairs.Length / 2).First(i => pairs[2 * i] == id) * 2 + 1];
        }

        // A Vector3 struct field.
        private static float[] Joints(List<byte[]> frames) => Floats(Root(Assert.Single(Of(frames, "drob"))), 2);

        [Fact]
        public void AddTeleportAndConfigureRobots()
        {
            using var c = new Controller();
            Assert.Equal("", Errors(Start(c, "," + Add("add_robot", "robot", 4, 2, 0))));
            var frames = c.Send(Q("{'$type':'teleport_robot','id':4,'position':{'x':3,'y':0,'z':0}},{'$type':'set_immovable','id':4}," +
                "{'$type':'set_robot_color','id':3,'color':{'r':1,'g':0,'b':0,'a':1}},{'$type':'teleport_robot','id':9}," +
                "{'$type':'set_robot_joint_id','id':3,'joint_name':'nope','joint_id':5},{'$type':'send_dynamic_robots'},{'$type':'send_static_robots'}"));
            Assert.Equal("Robot not found: 9|Joint nope not found for robot 3", Errors(frames));
            var dynamic = Root(Assert.Single(Of(frames, "drob")));
            Assert.Equal(new[] { false, true }, Bools(dynamic, 0));
            Assert.Equal(3, Floats(dynamic, 1)[10], 3);
            var robots = Of(frames, "srob");
            Assert.Equal(2, robots.Count);
            // Pairs of joint ID and index.
            Assert.Equal(new[] { 100, 101 }, Ints(Root(robots[0]), 2).Intersect(new[] { 100, 101 }).OrderBy(i => i));
        }

        [Fact]
        public void JointTargetsForcesAndPositions()
        {
            using var c = new Controller();
            Start(c, ",{'$type':'set_robot_joint_id','id':3,'joint_name':'wrist','joint_id':102}");
            var frames = c.Send(Q("{'$type':'simulate_physics','value':false},{'$type':'set_revolute_angle','id':3,'joint_id':100,'angle':90}," +
                "{'$type':'set_prismatic_position','id':3,'joint_id':101,'position':0.5},{'$type':'set_spherical_angles','id':3,'joint_id':102,'angles':{'x':90,'y':0,'z':45}}," +
                "{'$type':'set_prismatic_target','id':3,'joint_id':100,'target':1},{'$type':'set_revolute_angle','id':3,'joint_id':101,'angle':1}," +
                "{'$type':'send_static_robots'},{'$type':'send_dynamic_robots','frequency':'always'}"));
            Assert.Equal("Can't set target for joint 100 because it isn't a PrismaticJoint|Can't set position for joint 101 because it isn't a RevoluteJoint", Errors(frames));
            int shoulder = Slot(frames, 100) + 3, slider = Slot(frames, 101) + 3, wrist = Slot(frames, 102) + 3;
            var joints = Joints(frames);
            Assert.Equal(1.5708f, joints[shoulder], 4);
            Assert.Equal(0.5f, joints[slider], 4);
            Assert.Equal(new[] { 1.5708f, 0, 0.7854f }, joints.Skip(wrist).Take(3).Select(f => (float)System.Math.Round(f, 4)));
            // Two forces in one step add up: 20 N on 1 kg for 0.02 s.
            joints = Joints(c.Send(Q("{'$type':'simulate_physics','value':true},{'$type':'add_force_to_prismatic','id':3,'joint_id':101,'force':10}," +
                "{'$type':'add_force_to_prismatic','id':3,'joint_id':101,'force':10}")));
            Assert.InRange(joints[slider] - 0.5f, 0.0075f, 0.0085f);
            joints = Joints(c.Send(Q("{'$type':'set_revolute_target','id':3,'joint_id':100,'target':45},{'$type':'step_physics','frames':100}")));
            Assert.Equal(0.785f, joints[shoulder], 2);
        }

        [Fact]
        public void JointDriveMassAndInvalidJoints()
        {
            using var c = new Controller();
            Start(c);
            var frames = c.Send(Q("{'$type':'set_robot_joint_drive','id':3,'joint_id':100,'axis':'x','lower_limit':-90,'upper_limit':90,'stiffness':500}," +
                "{'$type':'set_robot_joint_mass','id':3,'joint_id':100,'mass':2},{'$type':'set_robot_joint_friction','id':3,'joint_id':100,'friction':0.1}," +
                "{'$type':'set_robot_joint_physic_material','id':3,'joint_id':100,'dynamic_friction':0.2,'static_friction':0.3,'bounciness':0}," +
                "{'$type':'set_robot_joint_mass','id':3,'joint_id':12345,'mass':1},{'$type':'set_immovable','id':3},{'$type':'set_robot_joint_mass','id':3,'joint_id':3,'mass':1},{'$type':'send_static_robots'}"));
            Assert.Equal("Body part not found: 12345|Body part is immovable: 3", Errors(frames));
            var robot = Root(Assert.Single(Of(frames, "srob")));
            var shoulder = Joint(robot, 100);
            Assert.Equal(2, Float(shoulder, 4));
            Assert.Equal(1, Float(Joint(robot, 3), 4));
            var drive = Item(shoulder, 1, 0);
            Assert.Equal(new[] { 1f, -90, 90, 500, 300, 3 }, new[] { Byte(drive, 0), Float(drive, 1), Float(drive, 2), Float(drive, 3), Float(drive, 4), Float(drive, 5) });
        }

        [Fact]
        public void StaticRobotsAndJointVelocities()
        {
            using var c = new Controller();
            Start(c, "," + Add("add_robot", "robot", 4, 2, 0));
            var frames = c.Send(Q("{'$type':'set_revolute_target','id':3,'joint_id':100,'target':45},{'$type':'send_static_robots'},{'$type':'send_robot_joint_velocities'}"));
            var robots = Of(frames, "srob").Select(Root).ToList();
            Assert.Equal(new[] { 3, 4 }, robots.Select(r => Int(r, 0)));
            Assert.Equal(new[] { 0, 1 }, robots.Select(r => Int(r, 1)));
            Assert.All(robots, r => Assert.Single(Enumerable.Range(0, Length(r, 3)), i => Byte(Item(r, 3, i), 5) == 1));
            Assert.Equal(new[] { 3, 100 }, new[] { Int(Joint(robots[0], 100), 6), Int(Joint(robots[0], 101), 6) });
            // revolute, prismatic
            Assert.Equal(new byte[] { 4, 8 }, new[] { Byte(Joint(robots[0], 100), 8), Byte(Joint(robots[0], 101), 8) });
            var velocities = Of(frames, "rojv").Select(Root).ToList();
            Assert.Equal(new[] { 3, 4 }, velocities.Select(r => Int(r, 0)));
            var joints = Enumerable.Range(0, Length(velocities[0], 1)).Select(i => Item(velocities[0], 1, i)).ToDictionary(j => Int(j, 0));
            Assert.True(System.Math.Abs(Floats(joints[100], 3)[0]) > 0.1f);
            Assert.True(System.Math.Abs(Floats(joints[101], 2)[2]) > 0.1f);
        }

        [Fact]
        public void Magnebots()
        {
            using var c = new Controller();
            c.Send(Q("{'$type':'send_log_messages'}," + Scene + ",{'$type':'add_magnebot','id':30},{'$type':'add_magnebot','id':31,'position':{'x':2,'y':0,'z':0}}," +
                AddObject("chair", 1, -0.5f, 2.3f, 0)));
            // The chair lands on the left magnet, which holds only its targets.
            var frames = c.Send(Q("{'$type':'step_physics','frames':20},{'$type':'send_magnebots','ids':[30]},{'$type':'teleport_robot','id':99}"));
            Assert.Equal("Robot not found: 99", Errors(frames));
            var magnebot = Root(Assert.Single(Of(frames, "magn")));
            Assert.Equal(30, Int(magnebot, 0));
            Assert.Equal(0, Length(magnebot, 1) + Length(magnebot, 2));
            frames = c.Send(Q("{'$type':'send_magnebots','ids':[31]},{'$type':'send_static_robots'}"));
            magnebot = Root(Assert.Single(Of(frames, "magn")));
            // Init raised the torso, the top, by 0.579.
            Assert.Equal(new[] { 2, 1.579f, 0 }, Vec(magnebot, 3).Select(f => (float)System.Math.Round(f, 3)));
            Assert.Equal(2, Of(frames, "srob").Count);
            Assert.Empty(c.Send(Q("{'$type':'send_magnebots','ids':[99]}")));
            // The torso's drive lifts it along y, and the elbow's turns it, to their targets.
            frames = c.Send(Q("{'$type':'set_robot_joint_id','id':31,'joint_name':'torso','joint_id':300},{'$type':'set_robot_joint_id','id':31,'joint_name':'elbow_left','joint_id':301}," +
                "{'$type':'set_prismatic_target','id':31,'joint_id':300,'target':0.2},{'$type':'set_revolute_target','id':31,'joint_id':301,'target':45},{'$type':'step_physics','frames':100}," +
                "{'$type':'send_magnebots','ids':[31]},{'$type':'send_static_robots'},{'$type':'send_dynamic_robots'}"));
            Assert.Equal(new[] { 2, 1.2f, 0 }, Vec(Root(Assert.Single(Of(frames, "magn"))), 3).Select(f => (float)System.Math.Round(f, 2)));
            Assert.Equal(0.785f, Joints(frames)[Slot(frames, 301) + 3], 2);
        }

        [Fact]
        public void DronesHoverLiftAndCarryAnAvatar()
        {
            using var c = new Controller();
            var frames = c.Send(Q("{'$type':'send_log_messages'}," + Scene + "," + Add("add_drone", "drone", 40, 0, 1) + "," + Add("add_drone", "drone", 41, 2, 1) +
                ",{'$type':'create_avatar'},{'$type':'parent_avatar_to_drone','id':40},{'$type':'parent_avatar_to_drone','id':40,'avatar_id':'zz'}," +
                "{'$type':'set_drone_motor','id':41,'motor_on':false},{'$type':'apply_drone_lift','id':40,'force':1},{'$type':'send_drones'}"));
            Assert.Equal("Could not find avatar with ID: zz", Errors(frames));
            var drones = Root(Assert.Single(Of(frames, "dron")));
            Assert.Equal(new[] { 40, 41 }, Ints(drones, 0));
            Assert.Equal(new[] { true, false }, Bools(drones, 1));
            Assert.Equal(new[] { true, true }, Bools(drones, 2));
            Assert.Equal(new[] { 0f, 0, 0, 2, 0, 0 }, Floats(drones, 3).Select(f => (float)System.Math.Round(f, 3)));
            // 40 climbs with the avatar in its view; 41, its motor off, falls to the floor.
            frames = c.Send(Q("{'$type':'step_physics','frames':20},{'$type':'send_transforms','ids':[40,41]},{'$type':'send_avatars'}"));
            var positions = Floats(Root(Assert.Single(Of(frames, "tran"))), 1);
            Assert.True(positions[1] > 2);
            Assert.InRange(positions[4], 0, 0.2f);
            var avatar = Vec(Root(Assert.Single(Of(frames, "avnk"))), 1);
            Assert.Equal(new[] { 0, (float)System.Math.Round(positions[1], 3), 0.3f }, avatar.Select(f => (float)System.Math.Round(f, 3)));
            // A destroyed drone leaves the output.
            c.Send(Q("{'$type':'send_drones','frequency':'always'}"));
            Assert.Equal(new[] { 40 }, Ints(Root(Assert.Single(Of(c.Send(Q("{'$type':'destroy_object','id':41}")), "dron"))), 0));
        }

        [Fact]
        public void VehiclesSettleAndTheirControllersStep()
        {
            using var c = new Controller();
            var frames = c.Send(Q("{'$type':'send_log_messages'}," + Scene + "," + Add("add_vehicle", "vehicle", 50, 0, 1) + "," + Add("add_vehicle", "vehicle", 51, 5, 1) +
                ",{'$type':'add_vehicle','name':'nothing','url':'/nothing.json','id':52},{'$type':'step_physics','frames':50}"));
            Assert.Contains("Tried to create null object.", Errors(frames));
            // The controller, stepped with physics, takes away a sideways push at once.
            frames = c.Send(Q("{'$type':'apply_force_to_object','id':50,'force':{'x':5000,'y':0,'z':0}},{'$type':'step_physics','frames':10},{'$type':'send_transforms','ids':[50,51]}"));
            var positions = Floats(Root(Assert.Single(Of(frames, "tran"))), 1);
            Assert.Equal(new[] { 0.5f, 0.5f }, new[] { positions[1], positions[4] }.Select(f => (float)System.Math.Round(f, 2)));
            Assert.InRange(positions[0], 0, 0.2f);
        }
    }
}
