/*
 * Checks how the player moves objects and reports their state: forces, torques, look-at, fixed
 * joints, ignored collisions, empty objects, and transform, rigidbody, bound, model, color, mesh
 * and composite-object data. Most tests begin with Weightless, which sets zero gravity and turns
 * on log messages, so objects move only when a force is applied. Cmd, V and Add build
 * double-quoted JSON commands. Each Send's frames are picked by four-character identifier and read
 * as FlatBuffers tables, apart from a few raw byte checks. Every test makes its own Controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.FlatBuffers;
using Xunit;
using static RALSADEX.Tests.Controller;

namespace RALSADEX.Tests
{
    public class ObjectStateTests
    {
        // No gravity, and log messages sent.
        private const string Weightless = "{\"$type\":\"set_gravity_vector\",\"gravity\":{\"x\":0,\"y\":0,\"z\":0}},{\"$type\":\"send_log_messages\"}";

        /// <summary>
        /// Fields follow $type only when given: Cmd("step_physics", "\"frames\":1") gives
        /// {"$type":"step_physics","frames":1}.
        /// </summary>
        private static string Cmd(string type, string fields = "") => "{\"$type\":\"" + type + "\"" + (fields == "" ? "" : "," + fields) + "}";
        private static string V(float x, float y, float z) => $"{{\"x\":{x},\"y\":{y},\"z\":{z}}}";
        private static string Add(string name, int id, float x, float y, float z, string category = null)
        {
            var add = AddObject(name, id, x, y, z);
            // Drops AddObject's last character, its closing brace, then appends the category field
            // and a new brace.
            return category == null ? add : add.Substring(0, add.Length - 1) + ",\"category\":\"" + category + "\"}";
        }

        private static string[] Strings(Table t, int slot)
        {
            // Each element of a string vector is a 4-byte offset, so element i is read at start +
            // 4·i.
            int start = t.__vector(Offset(t, slot));
            return Enumerable.Range(0, Length(t, slot)).Select(i => t.__string(start + 4 * i)).ToArray();
        }

        private static string[] Logs(List<byte[]> frames) => Of(frames, "logm").Select(f => String(Root(f), 2)).ToArray();

        /// <summary>
        /// Asserts that exactly one frame of that identifier is present, then returns its root
        /// table.
        /// </summary>
        private static Table One(List<byte[]> frames, string id) => Root(Assert.Single(Of(frames, id)));

        [Fact]
        public void PushSpinAimAndRayForce()
        {
            using var c = new Controller();
            c.Send(Weightless + "," + Add("chair", 1, 0, 0, 0) + "," + Add("chair", 2, 3, 0, 0));
            // Chair 1 is pushed along +z by 5 and chair 2 is spun about y. A force of magnitude 2
            // along the ray from (3,0,-5) to (3,0,0) also reaches chair 2.
            var frames = c.Send(Cmd("apply_force_to_object", "\"id\":1,\"force\":" + V(0, 0, 5)) + "," + Cmd("apply_torque_to_object", "\"id\":2,\"torque\":" + V(0, 1, 0)) + "," +
                Cmd("apply_force", "\"origin\":" + V(3, 0, -5) + ",\"target\":" + V(3, 0, 0) + ",\"magnitude\":2") + "," +
                Cmd("step_physics", "\"frames\":1") + "," + Cmd("send_rigidbodies", "\"ids\":[1,2]"));
            var rigidbodies = One(frames, "rigi");
            var v = Floats(rigidbodies, 1);
            var w = Floats(rigidbodies, 2);
            // Velocities come three per object in ID order, so v[2] is chair 1's z velocity (5)
            // and v[5] is chair 2's z velocity (2).
            Assert.Equal(5, v[2], 3);
            Assert.Equal(2, v[5], 3);
            // w[3..5] is chair 2's angular velocity: positive about y, near zero about x and z.
            Assert.True(w[4] > 0 && Math.Abs(w[3]) < 1e-4 && Math.Abs(w[5]) < 1e-4);
            // Only the first look-at turns chair 1. The missing objects 77 and 42 each log an
            // error.
            frames = c.Send(Cmd("object_look_at", "\"id\":1,\"other_object_id\":2") + "," + Cmd("object_look_at", "\"id\":1,\"other_object_id\":77") + "," +
                Cmd("object_look_at_position", "\"id\":42") + "," + Cmd("send_transforms", "\"ids\":[1,2]"));
            var transforms = One(frames, "tran");
            var p = Floats(transforms, 1);
            var forward = Floats(transforms, 3);
            var to = new UnityEngine.Vector3(p[3] - p[0], p[4] - p[1], p[5] - p[2]).normalized;
            // A dot product above 0.99 between chair 1's forward (the first triple of slot 3) and
            // the direction to chair 2 means the two differ by at most about 8°.
            Assert.True(to.x * forward[0] + to.y * forward[1] + to.z * forward[2] > 0.99f);
            Assert.Equal(new[] { "Object with ID 77 not found.", "Could not find object in cache with ID: 42" }, Logs(frames));
        }

        [Fact]
        public void FixedJointCarriesAndIgnoredCollisionPassesThrough()
        {
            using var c = new Controller();
            // Chair 1 is at the origin, chair 2 is 2 above it, and chair 3 sits at z = 3, in chair
            // 1's path.
            c.Send(Weightless + "," + Add("chair", 1, 0, 0, 0) + "," + Add("chair", 2, 0, 2, 0) + "," + Add("chair", 3, 0, 0, 3));
            var frames = c.Send(Cmd("add_fixed_joint", "\"id\":2,\"parent_id\":1") + "," + Cmd("ignore_collisions", "\"id\":1,\"other_id\":3") + "," +
                Cmd("add_fixed_joint", "\"id\":2,\"parent_id\":99") + "," + Cmd("ignore_collisions", "\"id\":1,\"other_id\":77") + "," +
                Cmd("apply_force_to_object", "\"id\":1,\"force\":" + V(0, 0, 5)) + "," + Cmd("step_physics", "\"frames\":40") + "," + Cmd("send_transforms", "\"ids\":[1,2,3]"));
            Assert.Equal(new[] { "Parent object not found: 99", "Could not find object in cache with ID: 77" }, Logs(frames));
            var p = Floats(One(frames, "tran"), 1);
            // After 40 steps, chair 1 has passed z = 4 and so gone through chair 3. Chair 2 shares
            // its z, keeps height 2, and chair 3 stays at z = 3.
            Assert.True(p[2] > 4);
            Assert.Equal(p[2], p[5], 3);
            Assert.Equal(2, p[4], 3);
            Assert.Equal(3, p[8], 3);
        }

        [Fact]
        public void EmptyObjectsFollowAndTeleport()
        {
            using var c = new Controller();
            c.Send(Weightless + "," + Add("chair", 1, 1, 0, 0) + "," + Add("chair", 2, 2, 0, 0));
            var frames = c.Send(Cmd("attach_empty_object", "\"id\":1,\"empty_object_id\":10,\"position\":" + V(0, 1, 0)) + "," +
                Cmd("attach_empty_object", "\"id\":2,\"empty_object_id\":11") + "," + Cmd("send_static_empty_objects") + "," + Cmd("send_dynamic_empty_objects", "\"frequency\":\"always\""));
            // Static data is given as pairs of (object ID, empty object ID).
            Assert.Equal(new[] { 1, 10, 2, 11 }, Ints(One(frames, "semp"), 0));
            // Empty 10 is object 1's (1,0,0) plus the offset (0,1,0), which gives (1,1,0). Empty
            // 11 has no position and sits at object 2's (2,0,0).
            Assert.Equal(new float[] { 1, 1, 0, 2, 0, 0 }, Floats(One(frames, "demp"), 0));
            frames = c.Send(Cmd("teleport_empty_object", "\"id\":1,\"empty_object_id\":10,\"position\":" + V(5, 5, 5)) + "," +
                Cmd("teleport_empty_object", "\"id\":2,\"empty_object_id\":11,\"position\":" + V(0, 2, 0) + ",\"absolute\":false") + "," +
                Cmd("teleport_empty_object", "\"id\":1,\"empty_object_id\":99"));
            // An absolute teleport puts empty 10 at (5,5,5). With absolute false, (0,2,0) is added
            // to (2,0,0), giving (2,2,0). The request for empty 99 only logs an error.
            Assert.Equal(new float[] { 5, 5, 5, 2, 2, 0 }, Floats(One(frames, "demp"), 0));
            Assert.Equal(new[] { "Empty object 99 doesn't exist or isn't attached to 1" }, Logs(frames));
        }

        [Fact]
        public void TransformOutputsKeepTheirOrder()
        {
            using var c = new Controller();
            var frames = c.Send(Weightless + "," + Add("chair", 1, 1, 0, 0) + "," + Add("chair", 2, 2, 0, 0) + "," +
                Cmd("send_transforms", "\"ids\":[2,1],\"frequency\":\"always\"") + "," + Cmd("send_fast_transforms") + "," + Cmd("send_object_ids") + "," + Cmd("send_transform_matrices"));
            // send_transforms keeps the requested order of 2 then 1.
            Assert.Equal(new[] { 2, 1 }, Ints(One(frames, "tran"), 0));
            var fast = Assert.Single(Of(frames, "ftra"));
            // An 8-byte header plus 28 bytes per object. The two 12-byte positions come first, so
            // object 1's x is at byte 8 and object 2's x is at byte 20.
            Assert.Equal(8 + 28 * 2, fast.Length);
            Assert.Equal(new float[] { 1, 2 }, new[] { BitConverter.ToSingle(fast, 8), BitConverter.ToSingle(fast, 20) });
            // Byte 44 is the fourth float of the first 16-byte rotation, which is 1 for an
            // unrotated object.
            Assert.Equal(1f, BitConverter.ToSingle(fast, 8 + 24 + 12));
            // After the header come two little-endian ints, 1 and 2.
            Assert.Equal(new byte[] { 1, 0, 0, 0, 2, 0, 0, 0 }, Assert.Single(Of(frames, "obid")).Skip(8));
            var matrices = Floats(One(frames, "trma"), 1);
            // Floats 12 to 15 of the first matrix are (1,0,0,1), which carry object 1's x position
            // of 1.
            Assert.Equal(new float[] { 1, 0, 0, 1 }, matrices.Skip(12).Take(4));
            // Frequency always repeats the output on an empty step, still in the order 2 then 1.
            Assert.Equal(new[] { 2, 1 }, Ints(One(c.Send(""), "tran"), 0));
            // Object 1's slot is emptied when it is destroyed, so no stale data of it is sent.
            Assert.Empty(Of(c.Send(Cmd("destroy_object", "\"id\":1")), "tran"));
            // A humanoid, no rigidbody object, leaves its slot empty without a failed cast.
            Assert.DoesNotContain(Logs(c.Send(Cmd("add_humanoid", $"\"name\":\"replicant\",\"url\":\"{Bundle("replicant")}\",\"id\":5") + "," +
                Cmd("send_transforms", "\"ids\":[5]"))), t => t.Contains("cast"));
            c.Send(Cmd("send_transforms", "\"frequency\":\"never\""));
            Assert.Empty(Of(c.Send(""), "tran"));
        }

        [Fact]
        public void PhysicalPropertiesAndSleep()
        {
            using var c = new Controller();
            var frames = c.Send(Add("table", 1, 0, 1, 0) + "," + Add("chair", 2, 2, 1, 0) + "," + Add("floor", 3, 0, -0.5f, 0) + "," +
                Cmd("send_static_rigidbodies") + "," + Cmd("send_rigidbodies", "\"frequency\":\"always\"") + "," + Cmd("send_bounds", "\"ids\":[1]") + "," + Cmd("send_volumes", "\"ids\":[2]"));
            var statics = One(frames, "srig");
            Assert.Equal(new[] { 1, 2, 3 }, Ints(statics, 0));
            Assert.Equal(new[] { 2, 0.3f, 0.4f, 0.1f, 1, 0.6f, 0.6f, 0 }, Floats(statics, 1).Take(8));
            Assert.Equal(new byte[] { 0, 0, 1 }, Bytes(statics, 2));
            var v = Floats(One(frames, "rigi"), 1);
            // This test does not use Weightless, so the y velocities v[1] and v[4] of objects 1
            // and 2 are negative.
            Assert.True(v[1] < 0 && v[4] < 0);
            var bounds = Floats(One(frames, "boun"), 1);
            // 21 floats, which is seven three-float points for the one requested object.
            Assert.Equal(21, bounds.Length);
            Assert.Equal(0.5f, bounds[18], 3);
            Assert.Equal(1, bounds[13] - bounds[1], 3);
            Assert.Equal(0.25f, Floats(One(frames, "volu"), 1)[0], 3);
            frames = c.Send(Cmd("step_physics", "\"frames\":50"));
            // After 50 steps, objects 1 and 2 report byte 1 in slot 3.
            Assert.Equal(new byte[] { 1, 1 }, Bytes(One(frames, "rigi"), 3).Take(2));
            c.Send(Cmd("send_rigidbodies", "\"frequency\":\"never\""));
            Assert.Empty(Of(c.Send(""), "rigi"));
        }

        [Fact]
        public void IdentityAndAppearance()
        {
            using var c = new Controller();
            var frames = c.Send(Weightless + "," + Add("chair", 1, 0, 0, 0, "chair") + "," + Add("table", 2, 2, 0, 0, "table") + "," +
                Cmd("send_models") + "," + Cmd("send_segmentation_colors") + "," + Cmd("send_categories") + "," + Cmd("send_substructure", "\"id\":2") + "," +
                Cmd("send_albedo_colors", "\"ids\":[2]") + "," + Cmd("send_meshes", "\"ids\":[2,42]"));
            var models = One(frames, "modl");
            Assert.Equal(new[] { "chair", "table" }, Strings(models, 1));
            Assert.Equal(new[] { Bundle("chair"), Bundle("table") }, Strings(models, 2));
            var colors = Ints(One(frames, "segm"), 3);
            // The colors come as three ints per object, and the two objects' colors differ.
            Assert.NotEqual(colors.Take(3), colors.Skip(3));
            Assert.Equal(new[] { "chair", "table" }, Tables(One(frames, "cats"), 0).Select(t => String(t, 0)));
            var sub = Assert.Single(Tables(One(frames, "subs"), 0));
            Assert.Equal("table", String(sub, 0));
            Assert.StartsWith("oak", Assert.Single(Strings(sub, 1)));
            Assert.Equal(new byte[] { 255, 127, 0, 255 }, Bytes(One(frames, "albc"), 1));
            var meshes = One(frames, "mshs");
            // Only object 2 has a mesh entry, because 42 does not exist.
            Assert.Equal(1, Length(meshes, 0));
            var mesh = Tables(meshes, 0)[0];
            Assert.Equal(2, Int(mesh, 0));
            Assert.Equal(new float[] { 0, 0, 0, 1, 0, 0, 0, 1, 0 }, Floats(mesh, 1));
            // The warning is logged while this frame's output is built, so it comes with the next one.
            Assert.Equal(new[] { "Object with ID 42 not found." }, Logs(c.Send("")));
            // Once its only chosen object is destroyed, send_meshes sends none.
            c.Send(Cmd("send_meshes", "\"ids\":[2],\"frequency\":\"always\""));
            // Destroying object 2 leaves a mshs frame with no entries.
            Assert.Equal(0, Length(One(c.Send(Cmd("destroy_object", "\"id\":2")), "mshs"), 0));
        }

        [Fact]
        public void CompositeHingesAndLights()
        {
            using var c = new Controller();
            var frames = c.Send(Weightless + "," + Add("cabinet", 5, 0, 0, 0) + "," + Add("lamp", 6, 5, 0, 0) + "," + Add("chair", 7, -5, 0, 0) + "," + Cmd("send_static_composite_objects"));
            var objects = Tables(One(frames, "scom"), 0);
            // The chair is not composite, so only the cabinet (5) and the lamp (6) are listed.
            Assert.Equal(new[] { 5, 6 }, objects.Select(o => Int(o, 0)));
            var hinges = Tables(objects[0], 3);
            Assert.Equal(2, hinges.Count);
            // The cabinet has two hinges, and the first hinge's slot 4 float is 90.
            Assert.Equal(90, Float(hinges[0], 4));
            // The lamp has one entry in slot 2 and none in slot 1.
            Assert.Equal(1, Length(objects[1], 2));
            Assert.Equal(0, Length(objects[1], 1));
            // The int in slot 1 of the first hinge is the ID that receives torque below.
            int door = Int(hinges[0], 1);
            frames = c.Send(Cmd("apply_torque_to_object", $"\"id\":{door},\"torque\":" + V(0, 1, 0)) + "," + Cmd("send_dynamic_composite_objects"));
            var dynamic = One(frames, "dcom");
            var ids = Ints(dynamic, 0);
            // IDs come in pairs (composite, sub-object), so halving the door's index gives its
            // pair. For example, index 3 gives pair 1, with the cabinet at ids[2].
            int i = Array.IndexOf(ids, door) / 2;
            Assert.Equal(5, ids[2 * i]);
            // The torqued hinge reports a positive value, while the other hinge reports 0.
            Assert.True(Floats(dynamic, 1)[2 * i] > 0);
            Assert.Equal(0, Floats(dynamic, 1)[2 * (1 - i)]);
            Assert.Equal(new byte[] { 1 }, Bytes(dynamic, 3));
            // A cabinet given a new ID, for the chair's, is cached with its sub-objects.
            Assert.Equal(3, Tables(One(c.Send(Add("cabinet", 7, 2, 0, 0) + "," + Cmd("send_static_composite_objects")), "scom"), 0).Count);
        }
    }
}
