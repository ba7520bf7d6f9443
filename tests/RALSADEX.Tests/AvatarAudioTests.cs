/*
 * Each test starts a player through Controller, sends comma-joined JSON commands built by the
 * helpers below, then picks output frames by their four-character identifier and reads FlatBuffer
 * fields by slot. Each Send returns the frames of one output, so every assertion reads the reply
 * to the commands in that same call. The tests cover avatar physics and lookups, camera and image
 * data, and impact audio made by clatterized objects and robot joints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Google.FlatBuffers;
using Xunit;
using static RALSADEX.Tests.Controller;

namespace RALSADEX.Tests
{
    public class AvatarAudioTests
    {
        /// <summary>
        /// Sent first so that later warnings and errors come back as "logm" frames, which Texts
        /// reads.
        /// </summary>
        private const string Logs = "{\"$type\":\"send_log_messages\"}";

        /// <summary>
        /// The id and type are inserted without escaping, so they must not contain quotes.
        /// </summary>
        private static string Avatar(string id, string type) => $"{{\"$type\":\"create_avatar\",\"id\":\"{id}\",\"type\":\"{type}\"}}";

        /// <summary>
        /// Empty fields give {"$type":"t"}; otherwise they follow a comma, e.g.
        /// Cmd("set_avatar_mass", "\"mass\":10") gives {"$type":"set_avatar_mass","mass":10}.
        /// </summary>
        private static string Cmd(string type, string fields = "") => $"{{\"$type\":\"{type}\"{(fields == "" ? "" : "," + fields)}}}";

        private static string V(float x, float y, float z) => $"{{\"x\":{x},\"y\":{y},\"z\":{z}}}";

        /// <summary>The n floats (or ints) of a struct field.</summary>
        private static int[] IntVec(Table t, int slot, int n) => Enumerable.Range(0, n).Select(i => t.bb.GetInt(t.bb_pos + Offset(t, slot) + 4 * i)).ToArray();

        /// <summary>
        /// Only the object id and amp vary; material, size and resonance stay fixed so that impacts
        /// differ only by amplitude.
        /// </summary>
        private static string Clatterize(int id, float amp) =>
            Cmd("clatterize_object", $"\"id\":{id},\"impact_material\":\"wood\",\"size\":2,\"amp\":{amp},\"resonance\":0.4");

        /// <summary>
        /// Always targets robot 3, the id that ClatterizeRobotJointTwiceKeepsOneSound gives its
        /// robot.
        /// </summary>
        private static string ClatterizeJoint(int joint, float amp) =>
            Cmd("clatterize_robot_joint", $"\"id\":3,\"joint_id\":{joint},\"impact_material\":\"metal\",\"size\":2,\"amp\":{amp},\"resonance\":0.4");

        /// <summary>
        /// Fails unless the output holds exactly one "auds" frame; returns the float vector in slot
        /// 1.
        /// </summary>
        private static float[] Samples(List<byte[]> frames) => Floats(Root(Assert.Single(Of(frames, "auds"))), 1);

        /// <summary>
        /// A mass of 10 and a force of magnitude 10 lead to an expected z velocity of 1 in slot 4,
        /// read from the same output.
        /// </summary>
        [Fact]
        public void ForceMassMoveAndDragOfAvatar()
        {
            using var c = new Controller();
            c.Send(Logs + "," + Avatar("a", "A_Single_Body"));
            var frames = c.Send(Cmd("set_avatar_mass", "\"mass\":10") + "," + Cmd("apply_force_to_avatar", "\"direction\":" + V(0, 0, 2) + ",\"magnitude\":10") + "," + Cmd("send_avatars"));
            var avatar = Root(Assert.Single(Of(frames, "avnk")));
            Assert.Equal(1, Vec(avatar, 4, 3)[2], 3);
            Assert.Equal(10, Float(avatar, 6));
            // After moving to (1, 0, 1) and forward by 5, the velocity assertion expects 1.5, so
            // the earlier velocity is not reset by the move.
            frames = c.Send(Cmd("move_avatar_to", "\"position\":" + V(1, 0, 1)) + "," + Cmd("move_avatar_forward_by", "\"magnitude\":5") + "," + Cmd("send_avatars"));
            avatar = Root(Assert.Single(Of(frames, "avnk")));
            Assert.Equal(1, Vec(avatar, 1, 3)[0], 3);
            Assert.Equal(1, Vec(avatar, 1, 3)[2], 1);
            Assert.Equal(1.5f, Vec(avatar, 4, 3)[2], 3);
            // One output also checks two errors: an unknown avatar id and a second create_avatar
            // with an existing id, neither of which may raise an exception.
            frames = c.Send(Cmd("set_avatar_drag", "\"drag\":1000") + "," + Cmd("send_avatars") + "," + Cmd("move_avatar_to", "\"avatar_id\":\"b\"") + "," + Avatar("a", "A_Simple_Body"));
            Assert.Equal(0, Vec(Root(Assert.Single(Of(frames, "avnk"))), 4, 3)[2]);
            Assert.Contains(Texts(frames), t => t.Contains("Could not find avatar with ID: b"));
            Assert.Contains(Texts(frames), t => t.Contains("Avatar with ID a already exists."));
            Assert.DoesNotContain(Texts(frames), t => t.Contains("Exception"));
        }

        /// <summary>
        /// The avatars are created in the order c, b, a, so the "abc" check shows that the id list
        /// comes back sorted.
        /// </summary>
        [Fact]
        public void AvatarIdsSortedWithTypesFastAvatarsAndBodies()
        {
            using var c = new Controller();
            c.Send(Avatar("c", "A_First_Person") + "," + Avatar("b", "A_Simple_Body") + "," + Avatar("a", "A_Single_Body") + "," + Cmd("move_avatar_to", "\"avatar_id\":\"b\",\"position\":" + V(0, 5, 0)));
            var frames = c.Send(Cmd("send_avatar_ids") + "," + Cmd("send_fast_avatars", "\"ids\":[\"b\"]") + "," + Cmd("send_avatars"));
            var ids = Assert.Single(Of(frames, "avid"));
            // The raw "avid" frame puts its count at byte 8, the ASCII ids from byte 24, and then
            // one type byte per avatar.
            Assert.Equal(3, BitConverter.ToInt32(ids, 8));
            Assert.Equal("abc", Encoding.ASCII.GetString(ids, 24, 3));
            Assert.Equal(new byte[] { 0, 1, 2 }, ids[27..]);
            var fast = Assert.Single(Of(frames, "fava"));
            // An 8-byte header plus 28 bytes for the one avatar requested; the float at byte 12 is
            // expected to be b's y of 5.
            Assert.Equal(8 + 28, fast.Length);
            Assert.Equal(5, BitConverter.ToSingle(fast, 12), 1);
            // Only a and c send "avnk"; the simple-body avatar b reports through "avsb" instead.
            Assert.Equal(new[] { "a", "c" }, Of(frames, "avnk").Select(f => String(Root(f), 0)).OrderBy(i => i));
            Assert.Equal("Capsule", String(Root(Assert.Single(Of(frames, "avsb"))), 8));
            Assert.Empty(c.Send(Cmd("send_avatars", "\"ids\":[\"zz\"]")));
        }

        /// <summary>
        /// With frequency "always", "avtm" arrives in the same output as the move, so the matrices
        /// already show the position (1, 2, 3).
        /// </summary>
        [Fact]
        public void CameraMatricesSensorsAndFieldOfView()
        {
            using var c = new Controller();
            c.Send(Cmd("create_avatar") + "," + Cmd("send_avatar_transform_matrices", "\"frequency\":\"always\""));
            var frames = c.Send(Cmd("move_avatar_to", "\"position\":" + V(1, 2, 3)) + "," + Cmd("send_avatar_segmentation_colors") + "," + Cmd("send_image_sensors") + "," +
                Cmd("send_fast_image_sensors") + "," + Cmd("send_camera_matrices") + "," + Cmd("send_field_of_view"));
            var matrices = Root(Assert.Single(Of(frames, "avtm")));
            Assert.Equal(new[] { 1f, 2, 3 }, Floats(matrices, 1)[12..15]);
            Assert.Equal(new[] { 1f, 2, 3 }, Floats(matrices, 2)[12..15]);
            Assert.Contains(IntVec(Root(Assert.Single(Of(frames, "avsc"))), 1, 3), v => v != 0);
            // Only the first call passes "frequency"; the later single-shot requests each add
            // exactly one frame.
            Assert.Equal(new[] { 0f, 0, 1 }, Vec(Root(Assert.Single(Of(frames, "imse"))), 2, 3));
            var fims = Assert.Single(Of(frames, "fims"));
            Assert.Equal(8 + 16, fims.Length);
            Assert.Equal(1, BitConverter.ToSingle(fims, 20));
            var camera = Root(Assert.Single(Of(frames, "cama")));
            // With a 60-degree field of view, element 0 is 1 / tan(30°) ≈ 1.732.
            Assert.Equal(1 / MathF.Tan(MathF.PI / 6), Floats(camera, 1)[0], 3);
            Assert.Equal(new[] { -1f, -2, 3 }, Floats(camera, 2)[12..15]);
            var fov = Root(Assert.Single(Of(frames, "fofv")));
            Assert.Equal(60, Float(fov, 1), 3);
            Assert.Equal(60, Float(fov, 2), 3);
        }

        /// <summary>
        /// Box 1 sits straight ahead at z = 3 and box 2 at (1, 0, 6), behind it and to one side, so
        /// box 2 is partly hidden.
        /// </summary>
        [Fact]
        public void ImagesIdPassesOcclusionAndScreenPositions()
        {
            using var c = new Controller();
            c.Send(Cmd("create_avatar") + "," + AddObject("avatar_box", 1, 0, 0, 3) + "," + AddObject("avatar_box", 2, 1, 0, 6));
            var frames = c.Send(Cmd("send_images", "\"frequency\":\"always\"") + "," + Cmd("send_id_pass_grayscale") + "," + Cmd("send_id_pass_segmentation_colors") + "," +
                Cmd("send_segmentation_colors") + "," + Cmd("send_occlusion", "\"object_ids\":[1,2]") + "," +
                Cmd("send_screen_positions", "\"position_ids\":[0,1],\"positions\":[" + V(0, 0, 3) + "," + V(1, 0, 6) + "]"));
            var png = Length(Root(Assert.Single(Of(frames, "imag"))), 1);
            Assert.True(png > 8);
            Assert.True(Float(Root(Assert.Single(Of(frames, "idgr"))), 1) > 0);
            var seen = Root(Assert.Single(Of(frames, "ipsc")));
            int start = seen.__vector(Offset(seen, 1));
            var colors = Ints(Root(Assert.Single(Of(frames, "segm"))), 3).Chunk(3).ToList();
            Assert.Equal(6, Length(seen, 1));
            // i takes the values 0 and 3, the two RGB triples in "ipsc"; each must match some
            // "segm" color to within 1 per channel.
            for (int i = 0; i < 6; i += 3)
                Assert.Contains(colors, k => Enumerable.Range(0, 3).All(j => Math.Abs(seen.bb.Get(start + i + j) - k[j]) <= 1));
            var occlusion = Floats(Root(Assert.Single(Of(frames, "occl"))), 2);
            Assert.Equal(0, occlusion[0], 3);
            Assert.InRange(occlusion[1], 0.1f, 0.9f);
            var screen = Of(frames, "scrp").Select(Root).ToList();
            Assert.Equal(new[] { 0, 1 }, screen.Select(s => Int(s, 0)));
            // The point (0, 0, 3) on the camera axis is expected at screen (128, 128), with depth
            // 3.
            Assert.Equal(new[] { 128f, 128, 3 }, Vec(screen[0], 2, 3).Select(f => MathF.Round(f, 2)));
            // An empty Send posts "[]"; because the images were requested with frequency "always",
            // they still arrive.
            Assert.Single(Of(c.Send(""), "imag"));
            Assert.Empty(Of(c.Send(Cmd("send_images", "\"ids\":[\"zz\"]")), "imag"));
        }

        /// <summary>
        /// Box 2 starts 0.8 above box 1, so it falls onto it and the impact fills the audio buffer
        /// in the same output.
        /// </summary>
        [Fact]
        public void ImpactSoundIsHeardUntilDspReset()
        {
            using var c = new Controller();
            var frames = c.Send(Logs + "," + Cmd("create_avatar") + "," + Cmd("add_audio_sensor") + "," + Cmd("add_environ_audio_sensor") + "," + Cmd("stop_all_audio") + "," +
                AddObject("avatar_box", 1, 0, 0, 0) + "," + AddObject("avatar_box", 2, 0, 0.8f, 0) + "," + Clatterize(1, 0.5f) + "," + Clatterize(2, 0.5f) + "," +
                Cmd("send_audio_sources", "\"frequency\":\"always\""));
            Assert.Empty(Texts(frames));
            Assert.Equal(0, Length(Root(Assert.Single(Of(frames, "auds"))), 0));
            // The "auds" frame carries 1024 samples, and at least one of them is expected to be
            // non-zero.
            Assert.Equal(1024, Samples(frames).Length);
            Assert.Contains(Samples(frames), s => s != 0);
            // Resizing the DSP buffer is expected to clear what was playing, so the next output is
            // all silence.
            Assert.All(Samples(c.Send(Cmd("set_dsp_buffer_size", "\"size\":512"))), s => Assert.Equal(0, s));
            Assert.Equal(new[] { "Could not find avatar with ID: x" }, Texts(c.Send(Cmd("add_audio_sensor", "\"avatar_id\":\"x\""))));
        }

        [Fact]
        public void ClatterizeRobotJointTwiceKeepsOneSound()
        {
            using var c = new Controller();
            c.Send(Logs + "," + Cmd("add_scene", $"\"name\":\"avatar_scene\",\"url\":\"{Bundle("avatar_scene")}\""));
            c.Send(Cmd("add_robot", $"\"name\":\"avatar_robot\",\"url\":\"{Bundle("avatar_robot")}\",\"id\":3") + "," + Cmd("send_audio_sources", "\"frequency\":\"always\""));
            // A seeded Random gives the same joint id on every run.
            int link = new Random(3).Next();
            // The second call silences the joint: a second ClatterObject would still sound.
            var frames = c.Send(ClatterizeJoint(link, 0.5f) + "," + ClatterizeJoint(link, 0) + "," + AddObject("avatar_box", 1, 0, 1.6f, 0));
            // Box 1 lands on the robot after the amp-0 call, so any sound here would come from a
            // second clatterize still active.
            Assert.All(Samples(frames), s => Assert.Equal(0, s));
            frames = c.Send(ClatterizeJoint(link, 0.5f) + "," + AddObject("avatar_box", 2, 0, 0.4f, 0));
            Assert.Contains(Samples(frames), s => s != 0);
            frames = c.Send(ClatterizeJoint(3, 0.5f) + "," + Clatterize(99, 0.5f));
            // Joint 3 is expected to be immovable, and object 99 is not in the cache, so each
            // error is logged.
            Assert.Contains(Texts(frames), t => t.Contains("Body part is immovable: 3"));
            Assert.Contains(Texts(frames), t => t.Contains("Could not find object in cache with ID: 99"));
        }
    }
}
