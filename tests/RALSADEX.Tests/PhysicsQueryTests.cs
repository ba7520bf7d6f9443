/*
 * Drives a Controller with JSON command batches and checks the FlatBuffers output frames it
 * returns. The outputs covered are collisions, triggers, collider intersections, containment, ray
 * and shape casts, overlaps, nav mesh paths and occupancy maps. Each test joins command objects
 * with commas into one batch, sends it, then takes the frames with one output ID and reads their
 * root tables by field slot. Several tests send a second batch to the same Controller, so
 * listeners and obstacles set by the first batch carry over to it.
 */
using System.Collections.Generic;
using System.Linq;
using Google.FlatBuffers;
using Xunit;
using static RALSADEX.Tests.Controller;

namespace RALSADEX.Tests
{
    /// <summary>
    /// Each fact makes its own Controller and disposes it with using, so nothing set in one test
    /// reaches another.
    /// </summary>
    public class PhysicsQueryTests
    {
        /// <summary>
        /// Scene, Logs and NoPhysics each end with a comma, so they only work as prefixes: another
        /// command must follow them in the batch.
        /// </summary>
        private static readonly string Scene = $"{{\"$type\":\"add_scene\",\"name\":\"physics_room\",\"url\":\"{Bundle("physics_room")}\"}},";
        private const string Logs = "{\"$type\":\"send_log_messages\"},", NoPhysics = "{\"$type\":\"simulate_physics\",\"value\":false},";

        /// <summary>
        /// The doubled braces become literal ones, so V(0, 2, 0) gives {"x":0,"y":2,"z":0}.
        /// </summary>
        private static string V(float x, float y, float z) => $"{{\"x\":{x},\"y\":{y},\"z\":{z}}}";

        private static string Robot(int id, float x, float y, float z) =>
            $"{{\"$type\":\"add_robot\",\"name\":\"box_robot\",\"url\":\"{Bundle("box_robot")}\",\"id\":{id},\"position\":{V(x, y, z)}}}";

        /// <summary>
        /// fields is pasted after a comma inside the braces, so it must hold at least one JSON
        /// member. For example, Cmd("step_physics", "\"frames\":50") gives
        /// {"$type":"step_physics","frames":50}.
        /// </summary>
        private static string Cmd(string type, string fields) => $"{{\"$type\":\"{type}\",{fields}}}";

        /// <summary>A Vector3 struct field.</summary>
        private static List<Table> Tables(List<byte[]> frames, string id) => Of(frames, id).Select(Root).ToList();

        [Fact]
        public void CollisionEnterOncePerPairFloorAndExit()
        {
            using var c = new Controller();
            // 1 falls on 2, and 3 on robot 7.
            var frames = c.Send(Scene + AddObject("chair", 1, 0, 2, 0) + "," + AddObject("chair", 2, 0, 0.6f, 0) + "," + Robot(7, -1, 0.5f, 0) + "," + AddObject("chair", 3, -1, 2, 0) + "," +
                Cmd("send_collisions", "\"exit\":true,\"collision_types\":[\"obj\",\"env\"]") + "," + Cmd("step_physics", "\"frames\":50"));
            var enters = Tables(frames, "coll");
            // Each pair is made order-free by sorting its two IDs, and the pair strings are sorted
            // too. A table holding 2 then 1 becomes "1 2". Exactly two enter tables are expected
            // over the 50 frames, one for each touching pair.
            Assert.Equal(new[] { "1 2", "3 7" }, enters.Select(t => string.Join(" ", new[] { Int(t, 0), Int(t, 1) }.OrderBy(i => i))).OrderBy(p => p));
            Assert.All(enters, t => Assert.Equal((byte)FBOutput.CollisionState.enter, Byte(t, 2)));
            // Object 2, which starts at y 0.6, must report an environment enter with 1 in slot 2.
            Assert.Contains(Tables(frames, "enco"), e => Int(e, 0) == 2 && Byte(e, 1) == (byte)FBOutput.CollisionState.enter && Byte(e, 2) == 1);
            // An upward force on object 1 separates it from object 2. The only collision expected
            // in the next five frames is that pair's exit.
            frames = c.Send(Cmd("apply_force_to_object", "\"id\":1,\"force\":" + V(0, 10, 0)) + "," + Cmd("step_physics", "\"frames\":5"));
            var exit = Assert.Single(Tables(frames, "coll"));
            // An ID sum of 3 can only be the pair 1 and 2, because the other pair, 3 and 7, sums
            // to 10.
            Assert.Equal((3, (byte)FBOutput.CollisionState.exit), (Int(exit, 0) + Int(exit, 1), Byte(exit, 2)));
        }

        [Fact]
        public void OneCollisionPerPairAndMessageAndListenerSwitchedOnAgainSends()
        {
            using var c = new Controller();
            const string stay = "{\"$type\":\"send_collisions\",\"enter\":false,\"stay\":true}";
            // Chair 1 rests above chair 2, and with enter off only stay events are listened for.
            var frames = c.Send(Scene + AddObject("chair", 1, 0, 1.5f, 0) + "," + AddObject("chair", 2, 0, 0.5f, 0) + "," + stay + "," + Cmd("step_physics", "\"frames\":3"));
            Assert.Equal((byte)FBOutput.CollisionState.stay, Byte(Assert.Single(Tables(frames, "coll")), 2));
            // The listener is switched off and then on again in one batch with no physics step.
            // The test still expects one collision frame back.
            frames = c.Send("{\"$type\":\"send_collisions\",\"enter\":false,\"stay\":false}," + stay);
            Assert.Single(Of(frames, "coll"));
        }

        [Fact]
        public void CollisionTypesChangeOnEachSendCollisions()
        {
            using var c = new Controller();
            // No collision_types are given here, and no environment collisions arrive. Adding
            // "env" in the next send_collisions brings them, so each call replaces the types.
            var frames = c.Send(Scene + AddObject("chair", 1, 0, 0.6f, 0) + "," + Cmd("send_collisions", "\"stay\":true") + "," + Cmd("step_physics", "\"frames\":3"));
            Assert.Empty(Of(frames, "enco"));
            frames = c.Send(Cmd("send_collisions", "\"stay\":true,\"collision_types\":[\"obj\",\"env\"]") + "," + Cmd("step_physics", "\"frames\":3"));
            Assert.NotEmpty(Of(frames, "enco"));
        }

        [Fact]
        public void TriggerEnterAndExitWithTriggerId()
        {
            using var c = new Controller();
            // With gravity at zero the chairs stay where they are placed. Chair 2 at (0, 2, -2) is
            // pushed along +z through the trigger cube that sits at y 2 on chair 1, tagged with
            // trigger ID 7. The command for ID 99 names no object, so it only logs an error.
            var frames = c.Send(Logs + Cmd("set_gravity_vector", "\"gravity\":" + V(0, 0, 0)) + "," + AddObject("chair", 1, 0, 0, 0) + "," + AddObject("chair", 2, 0, 2, -2) + "," +
                Cmd("add_trigger_collider", "\"id\":1,\"shape\":\"cube\",\"position\":" + V(0, 2, 0) + ",\"enter\":true,\"exit\":true,\"trigger_id\":7") + "," +
                Cmd("add_trigger_collider", "\"id\":99") + "," + Cmd("apply_force_to_object", "\"id\":2,\"force\":" + V(0, 0, 10)) + "," + Cmd("step_physics", "\"frames\":40"));
            var triggers = Tables(frames, "trco");
            // The fields read are the two object IDs, the trigger ID, then the state byte. The two
            // tables must differ only in the state byte, in order 1 then 3.
            Assert.Equal(new[] { "2 1 7 1", "2 1 7 3" }, triggers.Select(t => $"{Int(t, 0)} {Int(t, 1)} {Int(t, 2)} {Byte(t, 3)}"));
            Assert.Contains("Could not find object in cache with ID: 99", Texts(frames));
        }

        [Fact]
        public void ColliderIntersectionsAndMalformedPair()
        {
            using var c = new Controller();
            // Physics is off, so the chairs at x 0 and x 0.3 keep overlapping.
            var frames = c.Send(Logs + Scene + NoPhysics + AddObject("chair", 1, 0, 0, 0) + "," + AddObject("chair", 2, 0.3f, 0, 0) + "," +
                Cmd("send_collider_intersections", "\"obj_intersection_ids\":[[1,2]],\"env_intersection_ids\":[1]"));
            var pair = Root(Assert.Single(Of(frames, "obci")));
            // Slots 2 and 3 hold the pair's IDs, slot 1 the overlap distance and slot 0 a
            // direction vector.
            Assert.Equal((1, 2), (Int(pair, 2), Int(pair, 3)));
            Assert.Equal(0.2f, Float(pair, 1), 3);
            Assert.Equal(-1, Vec(pair, 0)[0], 3);
            var env = Root(Assert.Single(Of(frames, "enci")));
            Assert.Equal(1, Int(env, 0));
            Assert.Equal(1, Vec(env, 1)[1], 3);
            Assert.Equal(0.2f, Float(env, 2), 3);
            // A pair with three IDs is malformed.
            frames = c.Send(Cmd("send_collider_intersections", "\"obj_intersection_ids\":[[1,2,3]],\"env_intersection_ids\":[1]"));
            // The error is logged while the output is gathered, so it comes with the next one.
            frames.AddRange(c.Send(""));
            Assert.Contains("object_id_pairs 0 is length 3 (should be 2).", Texts(frames));
            // After the malformed pair neither output comes back, even though the environment list
            // is still valid.
            Assert.Empty(Of(frames, "obci").Concat(Of(frames, "enci")));
        }

        [Fact]
        public void ContainersReportTheObjectsInside()
        {
            using var c = new Controller();
            // Chair 2 sits 0.4 along z from chair 1, and chair 3 sits 1.2 above it. The box
            // container is moved to z -1.
            var frames = c.Send(Logs + NoPhysics + AddObject("chair", 1, 0, 0, 0) + "," + AddObject("chair", 2, 0, 0, 0.4f) + "," + AddObject("chair", 3, 0, 1.2f, 0) + "," +
                Cmd("add_sphere_container", "\"id\":1,\"container_id\":0,\"tag\":\"inside\",\"radius\":0.2") + "," +
                Cmd("add_box_container", "\"id\":1,\"container_id\":1,\"tag\":\"on\",\"half_extents\":" + V(0.3f, 0.05f, 0.3f) + ",\"position\":" + V(0, 0, -1)) + "," +
                Cmd("add_cylinder_container", "\"id\":1,\"container_id\":2,\"tag\":\"enclosed\",\"radius\":0.2,\"height\":3") + "," +
                Cmd("add_box_container", "\"id\":99") + ",{\"$type\":\"send_containment\"}");
            var containment = Tables(frames, "cont");
            // Each table is written as slot 0's ints, the byte, then slot 2's ints. "1 0 2 2"
            // reads as [1, 0], byte 2 and contents [2]: sphere container 0 on object 1 holds chair
            // 2. "1 2 4 2 3" is the tall cylinder, container 2, holding chairs 2 and 3. The offset
            // box container gives no table.
            Assert.Equal(new[] { "1 0 2 2", "1 2 4 2 3" }, containment.Select(t => string.Join(" ", Ints(t, 0)) + $" {Byte(t, 1)} " + string.Join(" ", Ints(t, 2))));
            Assert.Contains("Could not find object in cache with ID: 99", Texts(frames));
        }

        [Fact]
        public void RaysCastsAndOverlaps()
        {
            using var c = new Controller();
            var frames = c.Send(Logs + Scene + AddObject("chair", 1, 0, 0.5f, 0) + "," + AddObject("chair", 2, -1, 0.5f, 0) + "," +
                Cmd("send_raycast", "\"id\":1,\"origin\":" + V(0, 5, 0) + ",\"destination\":" + V(0, 0, 0)) + "," +
                Cmd("send_raycast", "\"id\":5,\"origin\":" + V(0, 5, 5) + ",\"destination\":" + V(0, 4, 5)) + "," +
                Cmd("send_spherecast", "\"id\":3,\"radius\":0.1,\"origin\":" + V(-5, 0.5f, 0) + ",\"destination\":" + V(0, 0.5f, 0)) + "," +
                Cmd("send_boxcast", "\"id\":7,\"half_extents\":" + V(0.1f, 0.1f, 0.1f) + ",\"origin\":" + V(-5, 0.5f, 0) + ",\"destination\":" + V(-0.5f, 0.5f, 0)) + "," +
                Cmd("send_overlap_capsule", "\"id\":8,\"radius\":0.6,\"position\":" + V(-1, 1.5f, 0) + ",\"end\":" + V(0, 1.5f, 0)) + "," +
                Cmd("send_overlap_sphere", "\"id\":2,\"radius\":0.5,\"position\":" + V(0, 0.4f, 0)) + "," +
                Cmd("send_overlap_box", "\"id\":6,\"half_extents\":" + V(0.1f, 0.1f, 0.1f) + ",\"rotation\":{\"x\":0,\"y\":0,\"z\":0,\"w\":1},\"position\":" + V(1.5f, 0.5f, 0)) + "," +
                Cmd("send_mouse_raycast", "\"id\":4,\"avatar_id\":\"zz\""));
            // The casts are grouped by the ID in slot 3, since one cast can produce several
            // tables.
            var rays = Tables(frames, "rayc").ToLookup(t => Int(t, 3));
            var down = Assert.Single(rays[1]);
            Assert.True(Byte(down, 2) == 1 && Byte(down, 5) == 1 && Int(down, 4) == 1);
            Assert.Equal(1, Vec(down, 0)[1], 1);
            Assert.Equal(1, Vec(down, 1)[1], 3);
            // The ray at z 5 from y 5 to y 4 hits nothing, so its hit byte is 0.
            Assert.Equal(0, Byte(Assert.Single(rays[5]), 2));
            // The sphere cast along x from -5 crosses chair 2 at x -1 and then chair 1. Hits that
            // are not objects count as 0, so the expected set is 0, 1, 2.
            Assert.Equal(new[] { 0, 1, 2 }, rays[3].Select(t => Byte(t, 5) == 1 ? Int(t, 4) : 0).OrderBy(i => i));
            // The box cast stops at the destination, short of 1.
            Assert.Equal(2, Int(Assert.Single(rays[7]), 4));
            // The mouse raycast names an unknown avatar and yields no table. Its error text only
            // appears in the next send.
            Assert.Empty(rays[4]);
            // Overlap tables are keyed by the ID in slot 0. A repeated ID would make ToDictionary
            // throw.
            var overlaps = Tables(frames, "over").ToDictionary(t => Int(t, 0));
            Assert.Equal(new[] { 1 }, Ints(overlaps[2], 1));
            Assert.Equal((1, 0), (Byte(overlaps[2], 2), Byte(overlaps[2], 3)));
            Assert.Equal((1, 1), (Byte(overlaps[6], 2), Byte(overlaps[6], 3)));
            // The capsule from x -1 to x 0 at radius 0.6 reaches both chairs.
            Assert.Equal(new[] { 1, 2 }, Ints(overlaps[8], 1).OrderBy(i => i));
            Assert.Equal((0, 0), (Byte(overlaps[8], 2), Byte(overlaps[8], 3)));
            Assert.Contains("Could not find avatar with ID: zz", Texts(c.Send("")));
        }

        [Fact]
        public void NavMeshPathBlockedByObstacle()
        {
            using var c = new Controller();
            // Every path runs from x -3 to x 3 through the crate at the origin. Only the request
            // ID changes.
            string path(int id) => Cmd("send_nav_mesh_path", $"\"id\":{id},\"origin\":" + V(-3, 0, 0) + ",\"destination\":" + V(3, 0, 0));
            var frames = c.Send(Logs + Scene + AddObject("crate", 3, 0, 0.5f, 0) + "," + path(1));
            var straight = Root(Assert.Single(Of(frames, "path")));
            // Slot 2 echoes the request ID, and slot 0 of the unblocked path must hold 24
            // elements.
            Assert.Equal((1, 24), (Int(straight, 2), Length(straight, 0)));
            Assert.Equal((byte)FBOutput.PathState.complete, Byte(straight, 1));
            // Carving the crate into the nav mesh leaves the path only partial.
            frames = c.Send(Cmd("make_nav_mesh_obstacle", "\"id\":3") + "," + path(2));
            Assert.Equal((byte)FBOutput.PathState.partial, Byte(Root(Assert.Single(Of(frames, "path"))), 1));
            // Disabling the obstacle makes the path complete again. Robot 7 was never made an
            // obstacle, and robot 8 does not exist, so each removal logs its own error.
            frames = c.Send(Cmd("enable_nav_mesh_obstacle", "\"id\":3,\"enable\":false") + "," + path(3) + "," + Robot(7, 1, 0.5f, 0) + "," +
                Cmd("remove_robot_nav_mesh_obstacle", "\"id\":7") + "," + Cmd("remove_robot_nav_mesh_obstacle", "\"id\":8"));
            Assert.Equal((byte)FBOutput.PathState.complete, Byte(Root(Assert.Single(Of(frames, "path"))), 1));
            Assert.Contains("Robot 7 isn't a NavMesh obstacle.", Texts(frames));
            Assert.Contains("Robot not found: 8", Texts(frames));
        }

        [Fact]
        public void OccupancyMapCells()
        {
            using var c = new Controller();
            var frames = c.Send(Scene + AddObject("chair", 1, -1, 0.5f, -1) + "," + AddObject("chair", 2, 0.5f, 0.5f, 0.5f) + "," +
                Cmd("send_occupancy_map", "\"cell_size\":0.5,\"ignore_objects\":[2]"));
            var map = Root(Assert.Single(Of(frames, "occu")));
            // A cell size of 0.5 gives a 9 by 9 grid.
            Assert.Equal(new[] { 9, 9 }, Ints(map, 2));
            // Cell (x, z) at index (x + 2) * 2 + (z + 2) * 18: under 1, under the ignored 2, off the floor, the wall, past the wall.
            int at(float x, float z) => (int)((x + 2) * 2 + (z + 2) * 18);
            // Each cell is read as a raw byte, offset i from the start of the vector in slot 0.
            // For example, at(2, 0) = 4 * 2 + 2 * 18 = 44.
            var cells = new[] { at(-1, -1), at(0.5f, 0.5f), at(0, -2), at(1.5f, 0), at(2, 0) }.Select(i => (int)map.bb.Get(map.__vector(Offset(map, 0)) + i));
            Assert.Equal(new[] { 1, 0, 2, 1, 3 }, cells);
        }
    }
}
