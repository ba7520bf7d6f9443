/*
 * Tests Obi solvers, cloth and fluids, Flex actors and containers, and occlusion by position
 * markers, textured quads and visual effects, each against one Controller per test. Small helpers
 * build the JSON commands that are joined with commas into one Send. Obis, Particles and Flex
 * decode the FlatBuffers frames that come back. A test first builds a scene and then asks for
 * particle or occlusion data in a later list, so each reading reflects every command sent before
 * it. Hidden runs one Controller through several command lists and collects one occlusion value
 * per list, along with the log texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.FlatBuffers;
using Xunit;
using static RALSADEX.Tests.Controller;

namespace RALSADEX.Tests
{
    public class ParticleTests
    {
        /// <summary>
        /// Appending Logs or Obi to a command list makes that same Send return the log texts or one
        /// ObiParticles frame.
        /// </summary>
        private const string Logs = "{\"$type\":\"send_log_messages\"}", Obi = "{\"$type\":\"send_obi_particles\"}";

        // The scene that robots need, and a robot in it: a 2 m plate, 10 cm thick, with an Obi collider.
        private static readonly string Room = $"{{\"$type\":\"add_scene\",\"name\":\"obi_room\",\"url\":\"{Bundle("obi_robot")}\"}}";

        /// <summary>
        /// Builds an add_object command for the same bundle and renames it to add_robot, so the
        /// robot is placed at (x, 0, 0).
        /// </summary>
        private static string Robot(int id, float x) => AddObject("obi_robot", id, x, 0, 0).Replace("add_object", "add_robot");

        /// <summary>
        /// An empty fields string gives just the type, as in {"$type":"create_obi_solver"}.
        /// Otherwise the fields follow a comma, as in Cmd("a", "\"b\":1") giving
        /// {"$type":"a","b":1}.
        /// </summary>
        private static string Cmd(string type, string fields = "") => $"{{\"$type\":\"{type}\"{(fields == "" ? "" : "," + fields)}}}";

        private static string V(float x, float y, float z) => $"{{\"x\":{x},\"y\":{y},\"z\":{z}}}";

        /// <summary>
        /// Every sheet starts 2 m up at (x, 2, 0) with cotton at 0.5 kg/m². Text in more is pasted
        /// inside the braces, so it must begin with a comma.
        /// </summary>
        private static string Sheet(int id, int solver, float x, string more = "") => Cmd("create_obi_cloth_sheet",
            $"\"id\":{id},\"solver_id\":{solver},\"position\":{V(x, 2, 0)},\"sheet_type\":\"cloth\",\"cloth_material\":{{\"visual_material\":\"cotton\",\"mass_per_square_meter\":0.5}}" + more);

        /// <summary>
        /// Each volume goes to solver 1, with its x position set to its own id, so volume 63 starts
        /// at (63, 2, 0).
        /// </summary>
        private static string Volume(int id, string type) => Cmd("create_obi_cloth_volume",
            $"\"id\":{id},\"solver_id\":1,\"position\":{V(id, 2, 0)},\"volume_type\":\"{type}\",\"scale_factor\":{V(0.5f, 0.5f, 0.5f)},\"cloth_material\":{{\"visual_material\":\"cotton\"}}");

        /// <summary>
        /// Rounds to 3 places so that computed velocities can be compared as exact sequences.
        /// </summary>
        private static IEnumerable<float> R(float[] values) => values.Select(v => MathF.Round(v, 3));

        /// <summary>The actors of an ObiParticles frame by object id, and the solvers by id.</summary>
        private static (Dictionary<int, Table> actors, Dictionary<int, Table> solvers) Obis(List<byte[]> frames)
        {
            // The Send must return exactly one ObiParticles frame. Its slot 1 lists actors and
            // slot 0 lists solvers, and both are keyed by their field 0. A repeated id would make
            // ToDictionary throw.
            var root = Root(Assert.Single(Of(frames, "obip")));
            return (Tables(root, 1).ToDictionary(a => Int(a, 0)), Tables(root, 0).ToDictionary(s => Int(s, 0)));
        }

        /// <summary>The x, y, z of an actor's active particles, from the positions (slot 1) or velocities (slot 2) of a solver.</summary>
        private static float[][] Particles(Table actor, Table solver, int slot = 1)
        {
            // The solver's values hold 4 floats per particle. Field 3 of the actor lists solver
            // indices and field 2 gives how many of them are active. Index 5, for example, reads
            // floats 20 to 22 and skips the fourth.
            var values = Floats(solver, slot);
            return Ints(actor, 3).Take(Int(actor, 2)).Select(i => values.Skip(4 * i).Take(3).ToArray()).ToArray();
        }

        /// <summary>The particles (x, y, z, inverse mass) and velocities (x, y, z) of each actor in a FlexParticles frame, by object id.</summary>
        private static Dictionary<int, (float[][] particles, float[][] velocities)> Flex(List<byte[]> frames)
        {
            // Splits a float vector into records of n values each. Each value is read at the
            // vector start plus 4 bytes times its place in the flat list.
            float[][] Read(Table t, int slot, int n)
            {
                int start = t.__vector(Offset(t, slot));
                // The record count is the vector length divided by 4 and then by n. With n = 3,
                // record i = 2 reads floats 6, 7 and 8.
                return Enumerable.Range(0, Length(t, slot) / 4 / n).Select(i => Enumerable.Range(0, n).Select(k => t.bb.GetFloat(start + 4 * (n * i + k))).ToArray()).ToArray();
            }
            // Actors sit in slot 0 and are keyed by field 0. Particles are read as records of 4
            // floats from slot 1 and velocities as records of 3 from slot 2.
            return Tables(Root(Assert.Single(Of(frames, "flex"))), 0).ToDictionary(a => Int(a, 0), a => (Read(a, 1, 4), Read(a, 2, 3)));
        }

        [Fact]
        public void ObiSolversKeepTheirOwnActors()
        {
            using var c = new Controller();
            // Creates solvers 0 and 1, the second with the oni backend, then sheet 60 on solver 0
            // at x 0 and sheet 61 on solver 1 at x 3.
            c.Send(Logs + "," + Cmd("create_obi_solver") + "," + Cmd("create_obi_solver", "\"backend\":\"oni\"") + "," + Sheet(60, 0, 0) + "," + Sheet(61, 1, 3));
            // Only substeps for the unknown solver 5 logs a message. Destroying the unknown solver
            // 9 logs nothing, as the next assertion requires.
            var frames = c.Send(Cmd("set_obi_solver_substeps", "\"solver_id\":1,\"substeps\":4") + "," + Cmd("set_obi_solver_substeps", "\"solver_id\":5") + "," +
                Cmd("destroy_obi_solver", "\"solver_id\":9") + "," + Cmd("teleport_obi_actor", "\"id\":60,\"position\":" + V(0, 5, 0)) + "," +
                Cmd("rotate_obi_actor_by", "\"id\":61,\"axis\":\"roll\",\"angle\":90") + "," + Obi);
            Assert.Equal(new[] { "Invalid solver ID: 5" }, Texts(frames));
            var (actors, solvers) = Obis(frames);
            Assert.Equal(new[] { 0, 1 }, solvers.Keys.OrderBy(k => k));
            Assert.Equal(new[] { 0, 1 }, new[] { Int(actors[60], 1), Int(actors[61], 1) });
            // A plain cloth sheet has 25 active particles.
            Assert.Equal(25, Int(actors[60], 2));
            // The teleport moved every particle of sheet 60 to about y = 5.
            Assert.All(Particles(actors[60], solvers[0]), p => Assert.InRange(p[1], 4.9f, 5.01f));
            var ys = Particles(actors[61], solvers[1]).Select(p => p[1]).ToArray();
            // Rolling sheet 61 by 90° stands it on edge, so its particles span about 1 m in y.
            Assert.InRange(ys.Max() - ys.Min(), 0.95f, 1.05f);
            (actors, solvers) = Obis(c.Send(Cmd("destroy_obi_solver", "\"solver_id\":0") + "," + Obi));
            Assert.Equal(new[] { 0 }, solvers.Keys);
            Assert.Equal(new[] { 61 }, actors.Keys);
            Assert.Equal(25, Int(actors[61], 2));
            Assert.All(Particles(actors[61], solvers[0]), p => Assert.InRange(p[0], 2.9f, 3.1f));
            Assert.Equal(0, Int(actors[61], 1));
            // Box 62 holds the id, so cloth 62 is never cached; the box then goes before the solver.
            c.Send(AddObject("particle_box", 62, 6, 0, 0) + "," + Sheet(62, 0, 6) + "," + Cmd("destroy_object", "\"id\":62"));
            // With box 62 gone, destroying solver 0 leaves no solvers at all.
            Assert.Empty(Obis(c.Send(Cmd("destroy_obi_solver", "\"solver_id\":0") + "," + Obi)).solvers);
        }

        [Fact]
        public void ObiClothHangsFromItsTetherAndTakesForces()
        {
            using var c = new Controller();
            // Loads cotton from the particle_box bundle and sets solver 1's scale to 2. It then
            // builds sheet 60 tethered statically along its north edge, sheet 61 in cloth_hd on
            // solver 1, sheet 62 in cloth_vhd with unloaded silk and a tether to the absent object
            // 99, and volumes 63 to 65 on solver 1.
            var frames = c.Send(Logs + "," + Cmd("add_material", $"\"name\":\"cotton\",\"url\":\"{Bundle("particle_box")}\"") + "," +
                Cmd("create_obi_solver") + "," + Cmd("create_obi_solver") + "," + Cmd("set_obi_solver_scale", "\"solver_id\":1,\"scale_factor\":2") + "," +
                Sheet(60, 0, 0, ",\"tether_positions\":{\"north_edge\":{\"object_id\":60,\"is_static\":true}}") + "," + Sheet(61, 1, 3).Replace("\"cloth\"", "\"cloth_hd\"") + "," +
                Sheet(62, 0, 6, ",\"tether_positions\":{\"center\":{\"object_id\":99}}").Replace("cotton", "silk").Replace("\"cloth\"", "\"cloth_vhd\"") + "," + Volume(63, "sphere") + "," + Volume(64, "cube") + "," +
                Volume(65, "cube").Replace($",\"scale_factor\":{V(0.5f, 0.5f, 0.5f)}", ""));
            // Both errors are only logged. Sheet 62 is still created, as its 289 particles show
            // below.
            Assert.Equal(new[] { "Could not find object in cache with ID: 99", "Material hasn't been loaded: silk" }, Texts(frames));
            c.Send(Cmd("step_physics", "\"frames\":10"));
            string Push(int id) => Cmd("apply_force_to_obi_cloth", $"\"id\":{id},\"force\":{V(0, 0, 1)}");
            var (actors, solvers) = Obis(c.Send(Push(61) + "," + Push(63) + "," + Push(64) + "," + Obi));
            // The counts follow each resolution: 25, 81 and 289 particles for the three sheet
            // types, 12 for the sphere volume and 8 for the cube.
            Assert.Equal(new[] { 25, 81, 289, 12, 8 }, new[] { 60, 61, 62, 63, 64 }.Select(id => Int(actors[id], 2)));
            var hanging = Particles(actors[60], solvers[0]);
            // The last five particles form the tethered north edge and stay at the start height of
            // 2. The first five fall below 1.9.
            Assert.All(hanging[20..], p => Assert.Equal(2, p[1], 2));
            Assert.All(hanging[..5], p => Assert.True(p[1] < 1.9f, p[1].ToString()));
            // 1 kg/m² × the solver scale 2 × 2.39 m² for the sphere (an icosahedron), 6 m² for the cube.
            Assert.All(Particles(actors[63], solvers[1], 2), v => Assert.Equal(1 / 4.79f, v[2], 2));
            Assert.All(Particles(actors[64], solvers[1], 2), v => Assert.Equal(1 / 12f, v[2], 3));
            // Cube 65 has the default scale: 1 m wide, 0.5 in the space of solver 1 (scale 2).
            var xs = Particles(actors[65], solvers[1]).Select(p => p[0]).ToArray();
            Assert.Equal(0.5f, xs.Max() - xs.Min(), 2);
            // The mass is 0.5 kg/m² × 1 m² × the solver scale 2, so an impulse of 1 gives 1 m/s.
            Assert.All(Particles(actors[61], solvers[1], 2), v => Assert.Equal(1, v[2], 2));
        }

        [Fact]
        public void ObiFluidsEmitWhileTheyHaveSpeed()
        {
            using var c = new Controller();
            c.Send(Logs + "," + Cmd("create_obi_solver") + "," + Cmd("send_obi_particles", "\"frequency\":\"always\"") + "," +
                Cmd("create_obi_fluid", $"\"id\":70,\"position\":{V(0, 2, 0)},\"speed\":2,\"fluid\":{{\"$type\":\"fluid\",\"capacity\":1000,\"resolution\":1}},\"shape\":{{\"$type\":\"disk_emitter\",\"radius\":0.1}}") + "," +
                Cmd("create_obi_fluid", $"\"id\":71,\"position\":{V(2, 2, 0)},\"speed\":2,\"fluid\":{{\"$type\":\"granular_fluid\",\"capacity\":1000,\"resolution\":1}},\"shape\":{{\"$type\":\"cube_emitter\",\"size\":{V(0.2f, 0.2f, 0.2f)}}}"));
            // Reads the active particle count of fluids 70 and 71 from the ObiParticles frame
            // among the given frames.
            int[] Counts(List<byte[]> frames) => new[] { 70, 71 }.Select(id => Int(Obis(frames).actors[id], 2)).ToArray();
            // Because particles are sent always, every step_physics call returns a frame. Both
            // emitters must have particles after 5 frames and more after 5 more.
            var first = Counts(c.Send(Cmd("step_physics", "\"frames\":5")));
            var grown = Counts(c.Send(Cmd("step_physics", "\"frames\":5")));
            Assert.All(Enumerable.Range(0, 2), i => Assert.True(grown[i] > first[i] && first[i] > 0, $"{first[i]} {grown[i]}"));
            // Speed 0 stops both emitters. Vorticity applies only to the non-granular fluid 70, so
            // fluid 71 logs an error.
            var frames = c.Send(Cmd("set_obi_fluid_emission_speed", "\"id\":70,\"speed\":0") + "," + Cmd("set_obi_fluid_emission_speed", "\"id\":71,\"speed\":0") + "," +
                Cmd("set_obi_fluid_vorticity", "\"id\":70,\"vorticity\":0.5") + "," + Cmd("set_obi_fluid_vorticity", "\"id\":71,\"vorticity\":0.5"));
            Assert.Equal(new[] { "CachedObiFluid 71 is a granular fluid (expected a non-granular fluid)." }, Texts(frames));
            // The counts stay at their grown values, both in the same Send and after 5 more frames
            // without emission.
            Assert.Equal(grown, Counts(frames));
            Assert.Equal(grown, Counts(c.Send(Cmd("step_physics", "\"frames\":5"))));
        }

        [Fact]
        public void ObiClothRestsOnObiCollidersWithTheirFriction()
        {
            using var c = new Controller();
            // Builds the robot scene, plate 1 with Obi colliders created twice, robot 3 at x 5,
            // and sheets 60 and 61 lowered to 0.6 above the plate and the robot. The VR commands
            // and the unknown robot 9 each log a message.
            var frames = c.Send(Logs + "," + Room + "," + Cmd("create_obi_solver") + "," + AddObject("plate", 1, 0, 0, 0) + "," + Cmd("create_obi_colliders", "\"id\":1") + "," +
                Cmd("create_obi_colliders", "\"id\":1") + "," + Robot(3, 5) + "," +
                Sheet(60, 0, 0).Replace(V(0, 2, 0), V(0, 0.6f, 0)) + "," + Sheet(61, 0, 5).Replace(V(5, 2, 0), V(5, 0.6f, 0)) + "," +
                Cmd("create_vr_obi_colliders") + "," + Cmd("set_vr_obi_collision_material") + "," + Cmd("set_robot_obi_collision_material", "\"id\":9"));
            // Only the last three texts are checked.
            Assert.Equal(new[] { "There's no VR rig in the scene!", "There's no VR rig in the scene!", "Robot not found: 9" }, Texts(frames).TakeLast(3));
            // Thirty frames let both sheets settle before they are pushed.
            c.Send(Cmd("step_physics", "\"frames\":30"));
            string Push(int id) => Cmd("apply_force_to_obi_cloth", $"\"id\":{id},\"force\":{V(1, 0, 0)}");
            // Gives robot 3 a dynamic friction of 0.8 and a stickiness of 0.2, then pushes both
            // sheets by an impulse of 1 along x.
            var (actors, solvers) = Obis(c.Send(Cmd("set_robot_obi_collision_material", "\"id\":3,\"dynamic_friction\":0.8,\"stickiness\":0.2") + "," + Push(60) + "," + Push(61) + "," + Obi));
            // Both sheets rest at y = 0.05.
            Assert.All(Particles(actors[60], solvers[0]).Concat(Particles(actors[61], solvers[0])), p => Assert.Equal(0.05f, p[1], 3));
            // Sheet 60 has a mass of 0.5 kg/m² × 1 m² = 0.5, so an impulse of 1 gives 2 m/s.
            Assert.All(Particles(actors[60], solvers[0], 2), v => Assert.Equal(2, v[0], 2));
            // Sheet 61 lies on the robot, whose friction holds it to at most 0.5 m/s.
            Assert.All(Particles(actors[61], solvers[0], 2), v => Assert.InRange(v[0], 0, 0.5f));
        }

        [Fact]
        public void FlexActorsSimulateInTheirContainer()
        {
            using var c = new Controller();
            // Makes box 1 a solid actor and box 2 a soft actor, and puts only box 1 in container
            // 0. The assignment to container 9 fails, and repeating the solid actor on box 1 logs
            // that it is already cached.
            var frames = c.Send(Logs + "," + AddObject("particle_box", 1, 0, 1, 0) + "," + AddObject("particle_box", 2, 2, 1, 0) + "," +
                Cmd("set_flex_solid_actor", "\"id\":1,\"particle_spacing\":0.1") + "," + Cmd("set_flex_soft_actor", "\"id\":2,\"particle_spacing\":0.1") + "," +
                Cmd("create_flex_container", "\"container_id\":0") + "," + Cmd("assign_flex_container", "\"id\":1,\"container_id\":0") + "," +
                Cmd("assign_flex_container", "\"id\":1,\"container_id\":9") + "," + Cmd("set_flex_solid_actor", "\"id\":1,\"particle_spacing\":0.1") + "," + Cmd("send_flex_particles"));
            Assert.Equal(new[] { "no container found with ID: 9", "Object particle_box is already cached." }, Texts(frames));
            var flex = Flex(frames);
            Assert.Equal(new[] { 1, 2 }, flex.Keys.OrderBy(k => k));
            // A particle spacing of 0.1 fills the box with 27 particles.
            Assert.Equal(27, flex[1].particles.Length);
            // Box 1 gained one step of gravity: -9.81 × 0.02 = -0.1962 m/s.
            Assert.All(flex[1].velocities, v => Assert.Equal(-9.81f * 0.02f, v[1], 4));
            // Box 2, outside any container, reports velocities with a y of 0.
            Assert.All(flex[2].velocities, v => Assert.Equal(0, v[1]));
        }

        [Fact]
        public void FlexForcesMassesAndFixedParticles()
        {
            using var c = new Controller();
            // Two records of 4 floats each: force (0, 0, 1) on particle 0 and force (1, 0, 0) on
            // particle 1.
            var records = new float[] { 0, 0, 1, 0, 1, 0, 0, 1 };
            var bytes = new byte[records.Length * 4];
            // BlockCopy writes the floats in the machine's byte order before they are base64
            // encoded.
            Buffer.BlockCopy(records, 0, bytes, 0, bytes.Length);
            // Sets box 2's mass and applies the whole-object force and the two particle forces. It
            // then fixes particle 0 and sets each particle's mass to 0.5. Chair 3 has no Flex
            // actor, so the force on it logs an error.
            var frames = c.Send(Logs + "," + AddObject("particle_box", 1, 0, 1, 0) + "," + AddObject("particle_box", 2, 2, 1, 0) + "," + AddObject("chair", 3, 4, 0, 0) + "," +
                Cmd("set_flex_solid_actor", "\"id\":1,\"particle_spacing\":0.1") + "," + Cmd("set_flex_soft_actor", "\"id\":2,\"particle_spacing\":0.1") + "," +
                Cmd("set_flex_object_mass", "\"id\":2,\"mass\":2.7") + "," + Cmd("apply_force_to_flex_object", "\"id\":2,\"force\":" + V(0, 5, 0)) + "," +
                Cmd("apply_forces_to_flex_object_base64", $"\"id\":2,\"forces_and_ids_base64\":\"{Convert.ToBase64String(bytes)}\"") + "," +
                Cmd("set_flex_particle_fixed", "\"id\":2,\"particle_id\":0,\"is_fixed\":true") + "," + Cmd("set_flex_particles_mass", "\"id\":2,\"mass\":0.5") + "," +
                Cmd("apply_force_to_flex_object", "\"id\":3") + "," + Cmd("send_flex_particles"));
            Assert.Equal(new[] { "No FlexActor component found for 3" }, Texts(frames));
            var (particles, velocities) = Flex(frames)[2];
            // A mass of 2.7 on 27 particles is 0.1 each: the whole impulse gives each 5 / 2.7 up, a particle's own 1 / 0.1.
            Assert.Equal(R(new[] { 0, 5 / 2.7f, 10 }), R(velocities[0]));
            // Particle 1 also gets 1 / 0.1 = 10 along x, and particle 2 gets only the shared lift.
            Assert.Equal(R(new[] { 10, 5 / 2.7f, 0 }), R(velocities[1]));
            Assert.Equal(R(new[] { 0, 5 / 2.7f, 0 }), R(velocities[2]));
            // Slot 3 is inverse mass: 0 for the fixed particle 0 and 1 / 0.5 = 2 for the others.
            // The velocities above still reflect the mass of 0.1.
            Assert.Equal(new[] { 0f, 2, 2 }, particles.Take(3).Select(p => p[3]));
            // Destroying box 2 leaves only box 1 in the Flex frame.
            frames = c.Send(Cmd("destroy_flex_object", "\"id\":2") + "," + Cmd("send_flex_particles"));
            Assert.Equal(new[] { 1 }, Flex(frames).Keys);
            // A fluid source actor disables particle data, so the request logs a message and no
            // Flex frame is returned.
            frames = c.Send(AddObject("particle_box", 4, 0, 3, 0) + "," + Cmd("set_flex_fluid_source_actor", "\"id\":4") + "," + Cmd("send_flex_particles"));
            Assert.Equal(new[] { "Particle data has been disabled (probably because there is a Flex source actor in the scene.)" }, Texts(frames));
            Assert.Empty(Of(frames, "flex"));
        }

        [Fact]
        public void ObiAndFlexStepOnlyWithPhysics()
        {
            using var c = new Controller();
            // One Obi sheet and one Flex box in container 0, both falling under gravity.
            c.Send(Cmd("create_obi_solver") + "," + Sheet(60, 0, 0) + "," + AddObject("particle_box", 1, 3, 1, 0) + "," + Cmd("set_flex_solid_actor", "\"id\":1,\"particle_spacing\":0.1") + "," +
                Cmd("create_flex_container", "\"container_id\":0") + "," + Cmd("assign_flex_container", "\"id\":1,\"container_id\":0"));
            const string Always = "\"frequency\":\"always\"";
            // Turns physics off and asks for both kinds of particle data on every frame.
            var still = c.Send(Cmd("simulate_physics", "\"value\":false") + "," + Cmd("send_obi_particles", Always) + "," + Cmd("send_flex_particles", Always));
            // Stepping 5 frames with physics off leaves every Obi and Flex position unchanged.
            var frames = c.Send(Cmd("step_physics", "\"frames\":5"));
            Assert.Equal(Floats(Obis(still).solvers[0], 1), Floats(Obis(frames).solvers[0], 1));
            Assert.Equal(Flex(still)[1].particles, Flex(frames)[1].particles);
            // One step before physics was turned off, then five and the frame's own.
            frames = c.Send(Cmd("simulate_physics", "\"value\":true") + "," + Cmd("step_physics", "\"frames\":5"));
            var (actors, solvers) = Obis(frames);
            // Seven steps of 0.02 s under gravity give -9.81 × 0.02 × 7 = -1.3734 m/s in y.
            Assert.All(Particles(actors[60], solvers[0], 2).Concat(Flex(frames)[1].velocities), v => Assert.Equal(-9.81f * 0.02f * 7, v[1], 3));
        }

        /// <summary>
        /// After each list of commands, how much of box 5 is hidden from an avatar at the origin, 2 m behind it, which the first
        /// list makes; and the log messages.
        /// </summary>
        private static (float[] hidden, List<string> texts) Hidden(Controller c, params string[] lists)
        {
            // Only the first list gets the logs request, the robot scene, an avatar and box 5 at
            // (0, 0, 2). Because lists[0] is changed in place, the caller's array is modified.
            lists[0] = Logs + "," + Room + "," + Cmd("create_avatar") + "," + AddObject("particle_box", 5, 0, 0, 2) + "," + lists[0];
            // Each list is sent separately with an occlusion request for box 5, so each returns
            // its own frame.
            var frames = lists.Select(l => c.Send(l + ",{\"$type\":\"send_occlusion\",\"object_ids\":[5]}")).ToList();
            // Takes the first float in slot 2 of each single occlusion frame, rounded to 2 places.
            // Any text that mentions the directional light is dropped.
            return (frames.Select(f => MathF.Round(Floats(Root(Assert.Single(Of(f, "occl"))), 2)[0], 2)).ToArray(), frames.SelectMany(Texts).Where(t => !t.Contains("directional light")).ToList());
        }

        [Fact]
        public void PositionMarkersAreKeyedByCount()
        {
            using var c = new Controller();
            // The first list puts a 0.5 cube marker at (0, 0, 1), between the avatar and the box,
            // and a circle at x 5. The second list removes them, and the third adds a marker with
            // id 1 at the first spot.
            var (hidden, texts) = Hidden(c, Cmd("add_position_marker", $"\"position\":{V(0, 0, 1)},\"shape\":\"cube\",\"scale\":0.5") + "," +
                Cmd("add_position_marker", $"\"position\":{V(5, 0, 1)},\"shape\":\"circle\",\"color\":{{\"r\":0,\"g\":0,\"b\":1}}"),
                Cmd("remove_position_markers"), Cmd("add_position_marker", $"\"id\":1,\"position\":{V(0, 0, 1)},\"scale\":0.5"));
            // Box 5 is fully hidden, then clear, then fully hidden again.
            Assert.Equal(new[] { 1f, 0, 1 }, hidden);
            Assert.Empty(texts);
        }

        [Fact]
        public void TexturedQuadsMoveShowAndGo()
        {
            using var c = new Controller();
            string Quad(string type, int id, string more = "") => Cmd(type, $"\"id\":{id}" + more);
            // List 1 places robot 3 at x 5, quad 1 at (0, 0, 1) and quad 2 at (5, 0, 1). It sets
            // quad 1's image and parents quad 2 to the robot, while parenting quad 1 to the absent
            // object 99 fails. Each later list gives one value in order: moving quad 1 away,
            // moving the robot to the origin so quad 2 follows, then scaling, rotating,
            // unparenting, hiding and destroying quad 2.
            var (hidden, texts) = Hidden(c, Robot(3, 5) + "," + Quad("create_textured_quad", 1, $",\"position\":{V(0, 0, 1)},\"size\":{{\"x\":1,\"y\":1}}") + "," + Quad("create_textured_quad", 2, $",\"position\":{V(5, 0, 1)},\"size\":{{\"x\":1,\"y\":1}}") + "," +
                Quad("set_textured_quad", 1, ",\"dimensions\":{\"x\":1,\"y\":1},\"image\":\"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC\"") + "," +
                Quad("parent_textured_quad_to_object", 2, ",\"object_id\":3") + "," + Quad("parent_textured_quad_to_object", 1, ",\"object_id\":99"),
                Quad("teleport_textured_quad", 1, $",\"position\":{V(-5, 0, 1)}"),
                Cmd("teleport_robot", $"\"id\":3,\"position\":{V(0, 0, 0)}"),
                Quad("scale_textured_quad", 2, $",\"scale_factor\":{V(0.05f, 0.05f, 1)}"),
                Quad("rotate_textured_quad_by", 2, ",\"angle\":90") + "," + Quad("unparent_textured_quad", 2) + "," + Cmd("teleport_robot", $"\"id\":3,\"position\":{V(5, 0, 0)}"),
                Quad("rotate_textured_quad_to", 2, ",\"rotation\":{\"x\":0,\"y\":0,\"z\":0,\"w\":1}"),
                Quad("show_textured_quad", 2, ",\"show\":false"),
                Quad("show_textured_quad", 2) + "," + Quad("destroy_textured_quad", 2) + "," + Quad("teleport_textured_quad", 9) + "," + Quad("destroy_textured_quad", 9));
            // The 0.25 after rotate_textured_quad_to shows that the unparented quad stayed at the
            // origin when the robot moved back to x 5.
            Assert.Equal(new[] { 1, 0, 1, 0.25f, 0, 0.25f, 0, 0 }, hidden);
            // Teleporting the unknown quad 9 and destroying it each log their own message.
            Assert.Equal(new[] { "Could not find parent object in cache with ID: 99", "No quad found with ID: 9", "No non-physics object found with ID: 9" }, texts);
        }

        [Fact]
        public void VisualEffectsFollowTheirParent()
        {
            using var c = new Controller();
            string Effect(string type, int id, string more = "") => Cmd(type, $"\"id\":{id}" + more);
            string Add(int id, float x) => Effect("add_visual_effect", id, $",\"name\":\"smoke\",\"url\":\"{Bundle("smoke")}\",\"position\":{V(x, 0, 1)}");
            // Same layout as the quad test, using the smoke effect. Parenting effect 1 to the
            // absent object 99 and rotating the unknown effect 9 each log a message.
            var (hidden, texts) = Hidden(c, Robot(3, 5) + "," + Add(1, 0) + "," + Add(2, 5) + "," + Effect("parent_visual_effect_to_object", 2, ",\"object_id\":3") + "," +
                Effect("parent_visual_effect_to_object", 1, ",\"object_id\":99") + "," + Effect("rotate_visual_effect_by", 9),
                Effect("teleport_visual_effect", 1, $",\"position\":{V(-5, 0, 1)}"),
                Cmd("teleport_robot", $"\"id\":3,\"position\":{V(0, 0, 0)}"),
                Effect("scale_visual_effect", 2, $",\"scale_factor\":{V(0.05f, 0.05f, 1)}") + "," + Effect("unparent_visual_effect", 2) + "," + Cmd("teleport_robot", $"\"id\":3,\"position\":{V(5, 0, 0)}"),
                Effect("rotate_visual_effect_by", 2, ",\"angle\":90"),
                Effect("rotate_visual_effect_to", 2, ",\"rotation\":{\"x\":0,\"y\":0,\"z\":0,\"w\":1}"),
                Effect("destroy_visual_effect", 2));
            // Seven values, one per list. The 0.25 after rotate_visual_effect_to shows that the
            // unparented effect 2 stayed at the origin.
            Assert.Equal(new[] { 1, 0, 1, 0.25f, 0, 0.25f, 0 }, hidden);
            Assert.Equal(new[] { "Could not find parent object in cache with ID: 99", "No effect found with ID: 9" }, texts);
        }
    }
}
