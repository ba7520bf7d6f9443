using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Google.FlatBuffers;
using Xunit;
using static RALSADEX.Tests.Controller;

namespace RALSADEX.Tests
{
    public class HumanoidTests
    {
        private const string Log = "{'$type':'send_log_messages'}";
        private const string NoGravity = "{'$type':'set_gravity_vector','gravity':{'x':0,'y':0,'z':0}}";
        private const string Repls = "{'$type':'send_replicants','frequency':'always'}";
        private const string Chairs = "{'$type':'send_wheelchair_replicants','frequency':'always'}";
        private static readonly string Clip = $"{{'$type':'add_humanoid_animation','name':'walk','url':'{Bundle("replicant")}'}}";

        /// <summary>Sends commands written with single quotes.</summary>
        private static List<byte[]> S(Controller c, params string[] commands) => c.Send(string.Join(",", commands).Replace('\'', '"'));

        private static string Add(string type, string bundle, int id, float x, float y = 0, string more = "") =>
            $"{{'$type':'{type}','name':'{bundle}','url':'{Bundle(bundle)}','id':{id},'position':{{'x':{x},'y':{y},'z':0}}{more}}}";

        private static string Cmd(string type, int id, string more = "") => $"{{'$type':'{type}','id':{id}{more}}}";

        private static string Pos(float x, float y, float z) => $"'position':{{'x':{x},'y':{y},'z':{z}}}";

        private static Table Repl(List<byte[]> frames) => Root(Assert.Single(Of(frames, "repl")));

        private static byte Status(List<byte[]> frames, int r = 0) => Bytes(Repl(frames), 8)[r];

        private static Vector3 At(float[] a, int i) => new Vector3(a[3 * i], a[3 * i + 1], a[3 * i + 2]);

        private static string Logs(List<byte[]> frames) => string.Join("\n", Of(frames, "logm").Select(f => String(Root(f), 2)));

        private static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.02f) => Assert.True(Vector3.Distance(expected, actual) < tolerance, $"{expected} != {actual}");

        /// <summary>Sends the commands frame after frame until replicant r has a status: the status, the number of frames and the last output.</summary>
        private static (byte status, int n, List<byte[]> frames) Until(Controller c, string commands, int max, int r = 0)
        {
            List<byte[]> frames = null;
            for (int n = 1; n <= max; n++)
            {
                frames = S(c, commands);
                if (Status(frames, r) != 0) return (Status(frames, r), n, frames);
            }
            return (0, max, frames);
        }

        [Fact]
        public void HumanoidAnimationMovesTheRootUntilStopped()
        {
            using var c = new Controller();
            S(c, Log, Clip, Add("add_humanoid", "replicant", 5, 0), Add("add_smpl_humanoid", "replicant", 6, 2, 0, ",'height':0.5"),
                "{'$type':'send_humanoids','frequency':'always'}", Cmd("play_humanoid_animation", 5, ",'name':'walk'"));
            var t = Root(Assert.Single(Of(S(c, "{'$type':'step_physics','frames':29}"), "tran")));
            Assert.Equal(new[] { 5, 6 }, Ints(t, 0));
            // 31 frames of 1/30 s, the clip's root speed weighted by half.
            Assert.Equal(31 / 60f, Floats(t, 1)[2], 3);
            Assert.Equal(0, Floats(t, 1)[5]);
            var frames = S(c, Cmd("stop_humanoid_animation", 5), Cmd("stop_humanoid_animation", 6), Cmd("destroy_humanoid", 6));
            Assert.NotEmpty(Of(frames, "logm"));
            Assert.All(Of(frames, "logm"), f => Assert.Equal((byte)FBOutput.MessageType.warning, Byte(Root(f), 0)));
            Assert.Equal(new[] { 5 }, Ints(Root(Assert.Single(Of(frames, "tran"))), 0));
            t = Root(Assert.Single(Of(S(c, "{'$type':'step_physics','frames':5}"), "tran")));
            Assert.Equal(new[] { 5 }, Ints(t, 0));
            Assert.Equal(31 / 60f, Floats(t, 1)[2], 3);
        }

        [Fact]
        public void ReplicantsSendBodyPartsColorsAndTakeARigidbody()
        {
            using var c = new Controller();
            var frames = S(c, Log, Add("add_replicant", "replicant", 10, 0), Add("add_replicant", "replicant", 11, 2), Repls, "{'$type':'send_replicant_segmentation_colors'}");
            var r = Repl(frames);
            Assert.Equal(15, Int(r, 0));
            var ids = Ints(r, 1);
            Assert.Equal(30, ids.Length);
            Assert.Equal(new[] { 10, 11 }, new[] { ids[0], ids[15] });
            var p = Floats(r, 2);
            Near(Vector3.Zero, At(p, 0));
            Near(new Vector3(2, 0, 0), At(p, 15));
            // Body parts in the order of ReplicantBodyPart: hand_l, hand_r, head, ...
            Near(new Vector3(0.2f, 0.87f, 0), At(p, 2));
            Near(new Vector3(0, 1.5f, 0), At(p, 3));
            var colors = Root(Assert.Single(Of(frames, "rseg")));
            Assert.Equal(new[] { 10, 11 }, Ints(colors, 0));
            Assert.Equal(6, Length(colors, 1));
            frames = S(c, Add("add_replicant", "replicant", 10, 4), Cmd("add_replicant_rigidbody", 11, ",'is_kinematic':false,'use_gravity':true"), "{'$type':'step_physics','frames':9}");
            Assert.Contains("Object with ID 10 already exists in the cache. This object has been given a new ID: ", Logs(frames));
            ids = Ints(Repl(S(c, Repls)), 1);
            Assert.Equal(45, ids.Length);
            Assert.Empty(ids.Skip(31).Intersect(ids.Take(30)));
            Assert.InRange(Floats(Repl(frames), 2)[46], -0.3f, -0.1f);
        }

        [Fact]
        public void ReplicantAnimationEndsWithOneStatusAndLoopsUntilStopped()
        {
            using var c = new Controller();
            string steps = Cmd("replicant_step", 10) + "," + Cmd("replicant_step", 11);
            S(c, Log, Clip, Add("add_replicant", "replicant", 10, 0), Add("add_replicant", "replicant", 11, 2), Repls);
            Assert.Contains("Animation clip hasn't been loaded: nope", Logs(S(c, Cmd("play_replicant_animation", 10, ",'name':'nope'"))));
            S(c, Cmd("play_replicant_animation", 10, ",'name':'walk','ik_body_parts':['hand_r']"), Cmd("play_replicant_animation", 11, ",'name':'walk','loop':true"));
            // Six frames of the clip, then the end.
            var (status, n, _) = Until(c, steps, 10);
            Assert.Equal((2, 7), (status, n));
            Assert.Equal(0, Until(c, steps, 3).status);
            float z = Floats(Repl(S(c, Cmd("stop_replicant_animation", 11), steps)), 2)[47];
            Assert.Equal(10 / 60f, z, 3);
            Assert.Equal(z, Floats(Repl(S(c, steps)), 2)[47]);
        }

        [Fact]
        public void ReplicantArmReachesWithTheHandBone()
        {
            using var c = new Controller();
            string step = Cmd("replicant_step", 10);
            S(c, Log, NoGravity, Add("add_replicant", "replicant", 10, 0), AddObject("box", 1, 0.2f, 1.1f, 0.25f), Repls, step);
            S(c, Cmd("replicant_reach_for_object", 10, ",'arm':'right','object_id':1,'duration':0.5"), step);
            var (status, n, _) = Until(c, step, 30);
            Assert.Equal(2, status);
            Assert.InRange(n, 24, 27);
            Assert.Equal(5, Status(S(c, Cmd("replicant_reach_for_position", 10, ",'arm':'left'," + Pos(10, 1, 0) + ",'duration':0.5"))));
            // Within max_distance of the hand but beyond the arm: the target gets there, the bone does not.
            S(c, Cmd("replicant_reach_for_position", 10, ",'arm':'right'," + Pos(0.2f, 0.87f, 1) + ",'duration':0.2"));
            Assert.Equal(6, Until(c, step, 15).status);
            S(c, Cmd("replicant_reset_arm", 10, ",'arm':'right','duration':0.3"));
            var reset = Until(c, step, 20);
            Assert.Equal(2, reset.status);
            var p = Floats(Repl(reset.frames), 2);
            // The right hand follows the left one, by the left hand's offset.
            S(c, Cmd("replicant_reach_for_position", 10, ",'arm':'left'," + Pos(-0.2f, 1.1f, 0.2f) + ",'duration':0.5,'offhand_follows':true"));
            Assert.Equal(2, Until(c, step, 30).status);
            Near(At(p, 2) + new Vector3(-0.2f, 1.1f, 0.2f) - At(p, 1), At(Floats(Repl(S(c, step)), 2), 2));
            var frames = S(c, Cmd("replicant_reach_for_object", 10, ",'arm':'left','object_id':99,'duration':0.5,'max_distance':0.5"));
            Assert.Contains("Object not found: 99", Logs(frames));
            Assert.Equal(5, Status(frames));
            // A long reach within the arm is judged once the IK has moved the hand to the goal.
            S(c, Cmd("replicant_reach_for_position", 10, ",'arm':'left'," + Pos(-0.2f, 1.75f, 0.25f) + ",'duration':0.5"));
            Assert.Equal(2, Until(c, step, 30).status);
        }

        [Fact]
        public void ReplicantGraspsRotatesAndDrops()
        {
            using var c = new Controller();
            var frames = S(c, Log, Add("add_replicant", "replicant", 10, 0), AddObject("box", 1, 0.4f, 1.1f, 0.25f), Repls, "{'$type':'send_transforms','frequency':'always','ids':[1]}",
                Cmd("replicant_grasp_object", 10, ",'arm':'right','object_id':1"), Cmd("replicant_set_grasped_object_rotation", 10, ",'arm':'right','angle':90,'axis':'yaw'"), Cmd("replicant_step", 10));
            var held = Ints(Repl(frames), 5);
            Assert.Equal(new[] { 0, 1, 1 }, new[] { held[0], held[2], held[3] });
            var t = Root(Assert.Single(Of(frames, "tran")));
            Near(new Vector3(1, 0, 0), At(Floats(t, 3), 0));
            Near(new Vector3(0.25f, 0.92f, -0.05f), At(Floats(t, 1), 0));
            Assert.Equal(10, Status(S(c, Cmd("replicant_grasp_object", 10, ",'arm':'right','object_id':1"))));
            frames = S(c, Cmd("replicant_drop_object", 10, ",'arm':'right'"), "{'$type':'step_physics','frames':9}");
            Assert.Equal(0, Ints(Repl(frames), 5)[2]);
            var p = At(Floats(Root(Assert.Single(Of(frames, "tran"))), 1), 0);
            Assert.Equal(0.35f, p.X, 2);
            Assert.InRange(p.Y, 0.6f, 0.8f);
            Assert.Equal(7, Status(S(c, Cmd("replicant_drop_object", 10, ",'arm':'left'"))));
            frames = S(c, Cmd("replicant_grasp_object", 10, ",'arm':'left','object_id':99"));
            Assert.Contains("Object not found: 99", Logs(frames));
            Assert.Equal(12, Status(frames));
        }

        [Fact]
        public void ReplicantHeadTurnsOnceAndCarriesTheCamera()
        {
            using var c = new Controller();
            string step = Cmd("replicant_step", 10), fims = "{'$type':'send_fast_image_sensors'}";
            // The first step places the look-at target.
            S(c, Log, Add("add_replicant", "replicant", 10, 0), Repls, "{'$type':'create_avatar','id':'a'}", step);
            var frames = S(c, Cmd("replicant_look_at_position", 10, "," + Pos(0, 1.5f, 2) + ",'duration':0.2"), "{'$type':'step_physics','frames':9}");
            Assert.Equal(0, Status(frames));
            Assert.Equal(2, Status(S(c, "{'$type':'step_physics','frames':2}")));
            S(c, Cmd("parent_avatar_to_replicant", 10, ",'avatar_id':'a'," + Pos(0, 0.1f, 0.1f)), Cmd("replicant_rotate_head_by", 10, ",'angle':30"), "{'$type':'step_physics','frames':6}");
            // The camera on the head (0, 1.6, 0.1) faces the target turned by 30 degrees about the head: (1, 1.5, 1.73).
            Near(Vector3.Normalize(new Vector3(1, -0.1f, 1.632f)), Forward(S(c, step, fims)));
            Assert.Equal(2, Status(S(c, Cmd("replicant_reset_head", 10), "{'$type':'step_physics','frames':6}")));
            Near(Vector3.Normalize(new Vector3(0, -0.1f, 1)), Forward(S(c, step, fims)));
            frames = S(c, Cmd("replicant_look_at_object", 10, ",'object_id':99"), Cmd("parent_avatar_to_replicant", 10, ",'avatar_id':'zz'"));
            Assert.Contains("Could not find object of ID 99", Logs(frames));
            Assert.Contains("Could not find avatar with ID: zz", Logs(frames));
        }

        /// <summary>The forward of the first camera in a fims frame.</summary>
        private static Vector3 Forward(List<byte[]> frames)
        {
            var f = Assert.Single(Of(frames, "fims"));
            var q = new Quaternion(System.BitConverter.ToSingle(f, 8), System.BitConverter.ToSingle(f, 12), System.BitConverter.ToSingle(f, 16), System.BitConverter.ToSingle(f, 20));
            return Vector3.Transform(Vector3.UnitZ, q);
        }

        [Fact]
        public void WheelchairLooksLevelDrivesTurnsAndBrakes()
        {
            using var c = new Controller();
            string step = Cmd("replicant_step", 20);
            S(c, Log, NoGravity, Add("add_wheelchair_replicant", "wheelchair", 20, 0, 1), AddObject("box", 1, 3, 0, 0), Chairs, step);
            var r = Repl(S(c, step));
            Assert.Equal(13, Int(r, 0));
            Assert.Equal(13, Length(r, 1));
            // The head looks at the target that the first step put at its own height.
            Near(Vector3.UnitZ, At(Floats(r, 4), 2));
            S(c, Cmd("set_wheelchair_motor_torque", 20, ",'left':1,'right':1"), step);
            var p = At(Floats(Repl(Until(c, step, 10).frames), 2), 0);
            Assert.True(p.Z > 0.05f && System.Math.Abs(p.X) < 0.01f, p.ToString());
            S(c, Cmd("set_wheelchair_motor_torque", 20, ",'left':0,'right':0"), Cmd("set_wheelchair_brake_torque", 20, ",'torque':100"), step);
            p = At(Floats(Repl(S(c, step)), 2), 0);
            Near(p, At(Floats(Repl(Until(c, step, 5).frames), 2), 0), 0.001f);
            S(c, Cmd("set_wheelchair_motor_torque", 20, ",'left':1,'right':-1"), step);
            Assert.True(At(Floats(Repl(Until(c, step, 10).frames), 4), 0).X > 0.05f);
            // Chair 21, driven with its front wheels steered right, turns right.
            S(c, Add("add_wheelchair_replicant", "wheelchair", 21, -3, 1), Cmd("set_wheelchair_motor_torque", 21, ",'left':1,'right':1"), Cmd("set_wheelchair_steer_angle", 21, ",'angle':15"), Chairs, Cmd("replicant_step", 21));
            Assert.True(At(Floats(Repl(Until(c, Cmd("replicant_step", 21), 15, 1).frames), 4), 13).X > 0.1f);
            var frames = S(c, Cmd("set_wheelchair_motor_torque", 1, ",'left':1,'right':1"));
            Assert.Contains("Object 1 is of type RALSADEX.CachedModel, not CachedWheelchairReplicant", Logs(frames));
        }

        [Fact]
        public void WheelchairArmReachesAndResets()
        {
            using var c = new Controller();
            string step = Cmd("replicant_step", 20);
            S(c, Log, NoGravity, Add("add_wheelchair_replicant", "wheelchair", 20, 0), AddObject("box", 1, 0.3f, 0.9f, 0.35f), Chairs, step);
            S(c, Cmd("wheelchair_replicant_reach_for_position", 20, ",'arm':'left'," + Pos(-0.2f, 0.9f, 0.35f) + ",'duration':0.5"));
            var (status, n, frames) = Until(c, step, 30);
            Assert.Equal(2, status);
            Assert.InRange(n, 24, 27);
            Near(new Vector3(-0.2f, 0.9f, 0.35f), At(Floats(Repl(frames), 2), 5));
            S(c, Cmd("wheelchair_replicant_reach_for_object", 20, ",'arm':'right','object_id':1,'duration':0.5"));
            Assert.Equal(2, Until(c, step, 30).status);
            S(c, Cmd("wheelchair_replicant_reset_arm", 20, ",'arm':'left','duration':0.3"));
            Assert.Equal(2, Until(c, step, 20).status);
            Near(new Vector3(-0.2f, 0.57f, 0), At(Floats(Repl(S(c, step)), 2), 5));
            S(c, Cmd("wheelchair_replicant_reach_for_position", 20, ",'arm':'left'," + Pos(-0.2f, 1.05f, 0.5f) + ",'duration':0.5"));
            Assert.Equal(2, Until(c, step, 30).status);
            Assert.Equal(5, Status(S(c, Cmd("wheelchair_replicant_reach_for_position", 20, ",'arm':'right','absolute':true," + Pos(5, 0, 0) + ",'duration':0.5"))));
            Assert.Contains("Object not found: 99", Logs(S(c, Cmd("wheelchair_replicant_reach_for_object", 20, ",'arm':'right','object_id':99,'duration':0.5"))));
            // A wheelchair given a new ID owns body parts of its own.
            var ids = Ints(Repl(S(c, Add("add_wheelchair_replicant", "wheelchair", 20, 3), Chairs)), 1);
            Assert.Empty(ids.Skip(14).Intersect(ids.Take(13)));
        }

        [Fact]
        public void BodyPartsReportWhatOverlapsThem()
        {
            using var c = new Controller();
            // 11's left arm and body overlap 10's right forearm; only a body with a Rigidbody is heard.
            var r = Repl(S(c, Add("add_replicant", "replicant", 10, 0), Add("add_replicant", "replicant", 11, 0.35f), Cmd("add_replicant_rigidbody", 11), Repls));
            var hits = Bytes(r, 7);
            Assert.Equal(11, Ints(r, 6)[40]);
            Assert.Equal(new byte[] { 1, 0 }, hits.Skip(40).Take(2));
            Assert.Equal(0, hits[30]);
            Assert.DoesNotContain((byte)1, hits.Skip(140));
            r = Repl(S(c, "{'$type':'destroy_object','id':11}"));
            Assert.DoesNotContain((byte)1, Bytes(r, 7));
            // Box 3, pressed into the right forearm, is left touching it; the next message pushes it by the forearm's diameter.
            r = Repl(S(c, NoGravity, AddObject("box", 3, 0.26f, 1, 0), "{'$type':'send_transforms','frequency':'always','ids':[3]}"));
            Assert.Equal((3, 1), (Ints(r, 6)[40], Bytes(r, 7)[40]));
            var frames = S(c, Cmd("replicant_resolve_collider_intersections", 10, ",'direction':{'x':0,'y':0,'z':1}"));
            Near(new Vector3(0.3f, 1, 0.1f), At(Floats(Root(Assert.Single(Of(frames, "tran"))), 1), 0), 0.001f);
        }

        [Fact]
        public void HeldObjectFollowsTheHand()
        {
            using var c = new Controller();
            string step = Cmd("replicant_step", 10);
            var frames = S(c, NoGravity, Add("add_replicant", "replicant", 10, 0), AddObject("box", 1, 0.4f, 1.1f, 0.25f), Repls, "{'$type':'send_transforms','frequency':'always','ids':[1]}",
                Cmd("replicant_grasp_object", 10, ",'arm':'right','object_id':1"), step);
            Vector3 Gap(List<byte[]> f) => At(Floats(Root(Assert.Single(Of(f, "tran"))), 1), 0) - At(Floats(Repl(f), 2), 2);
            var before = Gap(frames);
            S(c, Cmd("replicant_reach_for_position", 10, ",'arm':'right'," + Pos(0.2f, 1.1f, 0.35f) + ",'duration':0.3"));
            frames = Until(c, step, 20).frames;
            Near(new Vector3(0.2f, 1.1f, 0.35f), At(Floats(Repl(frames), 2), 2), 0.05f);
            Near(before, Gap(frames), 0.001f);
        }
    }
}
