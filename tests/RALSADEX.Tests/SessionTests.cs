/*
 * Checks session-wide commands on a Controller: time step and framerate, global physics switches
 * and gravity, version and junk output, error handling that ends the process, outputs that throw,
 * and how log messages are ordered. Most checks send a batch and read the frames it returns. Where
 * a batch is expected to end the process, the test uses Post and then reads the exit code through
 * Exited.
 */
using System.Text;
using Xunit;
using static RALSADEX.Tests.Controller;

namespace RALSADEX.Tests
{
    public class SessionTests
    {
        [Fact]
        public void TimingAndGlobalPhysics()
        {
            using var c = new Controller();
            // Physics is switched off before the chair is added at y 5, so stepping must not move
            // it.
            var frames = c.Send("{\"$type\":\"set_time_step\",\"time_step\":0.02},{\"$type\":\"set_target_framerate\",\"framerate\":30}," +
                "{\"$type\":\"set_physics_solver_iterations\",\"iterations\":8},{\"$type\":\"set_sleep_threshold\",\"sleep_threshold\":0.01}," +
                "{\"$type\":\"simulate_physics\",\"value\":false},{\"$type\":\"send_framerate\"}," + AddObject("chair", 1, 0, 5, 0));
            var framerate = Root(Assert.Single(Of(frames, "frat")));
            Assert.Equal(30, Int(framerate, 0));
            Assert.Equal(0.02f, Float(framerate, 2));
            int before = c.Frame;
            // The frame counter must rise by 4 for a three-frame step, while the chair stays at
            // height 5.
            Assert.Equal(5, Height(c.Send("{\"$type\":\"step_physics\",\"frames\":3},{\"$type\":\"send_transforms\",\"ids\":[1]}")));
            Assert.Equal(before + 4, c.Frame);
            // Physics is back on but gravity is zero, so after ten frames the chair is still at 5.
            Assert.Equal(5, Height(c.Send("{\"$type\":\"set_gravity_vector\",\"gravity\":{\"x\":0,\"y\":0,\"z\":0}}," +
                "{\"$type\":\"simulate_physics\",\"value\":true},{\"$type\":\"step_physics\",\"frames\":10},{\"$type\":\"send_transforms\",\"ids\":[1]}")));
            // set_gravity_vector is sent with no gravity field, and the chair is then expected to
            // fall below 4.9.
            float y = Height(c.Send("{\"$type\":\"set_gravity_vector\"},{\"$type\":\"step_physics\",\"frames\":10},{\"$type\":\"send_transforms\",\"ids\":[1]}"));
            Assert.True(y < 4.9f, y.ToString());
        }

        /// <summary>
        /// Slot 1 of the transforms table is a float vector, and its element 1 is the y of the
        /// first listed object.
        /// </summary>
        private static float Height(System.Collections.Generic.List<byte[]> frames) => Floats(Root(Assert.Single(Of(frames, "tran"))), 1)[1];

        [Fact]
        public void VersionJunkAndTerminate()
        {
            using var c = new Controller();
            var frames = c.Send("{\"$type\":\"set_socket_timeout\",\"timeout\":2000,\"max_retries\":5},{\"$type\":\"send_version\"},{\"$type\":\"send_junk\",\"length\":64}");
            var version = Assert.Single(Of(frames, "vers"));
            // The version frame is read as raw bytes: byte 9 gives the length of the UTF-8 text
            // that starts at byte 10.
            Assert.Equal(1, version[8]);
            Assert.Equal("1.0.0", Encoding.UTF8.GetString(version, 10, version[9]));
            Assert.Equal(64, Length(Root(Assert.Single(Of(frames, "junk"))), 0));
            // An unknown command must not stop the process, so the later terminate still gets
            // through and exits with code 0.
            c.Send("{\"$type\":\"no_such_command\"}");
            c.Post("{\"$type\":\"terminate\"}");
            Assert.True(c.Exited(out int code));
            Assert.Equal(0, code);
        }

        [Fact]
        public void ErrorHandlingQuits()
        {
            using var c = new Controller();
            c.Send("{\"$type\":\"set_error_handling\",\"error\":false},{\"$type\":\"send_log_messages\"}");
            // With error handling off, the failed destroy returns only its log frame.
            var error = Root(Assert.Single(c.Send("{\"$type\":\"destroy_object\",\"id\":999}")));
            Assert.Equal("Could not find object in cache with ID: 999", String(error, 2));
            // The same failing destroy with error handling on must end the process with code 1.
            c.Post("{\"$type\":\"set_error_handling\",\"error\":true},{\"$type\":\"destroy_object\",\"id\":999}");
            Assert.True(c.Exited(out int code));
            Assert.Equal(1, code);
        }

        [Fact]
        public void AnOutputThatThrowsIsLoggedAndTheFrameGoesOn()
        {
            using var c = new Controller();
            c.Send("{\"$type\":\"send_log_messages\"}," + AddObject("chair", 1, 0, 0, 0));
            // Asking for the scale of missing object 42 logs an error, but the version output in
            // the same frame is still sent.
            var frames = c.Send("{\"$type\":\"send_scales\",\"ids\":[1,42],\"frequency\":\"always\"},{\"$type\":\"send_version\"}");
            Assert.Single(Of(frames, "vers"));
            Assert.Contains("Object with ID 42 not found.", Texts(frames));
            Assert.Contains(Texts(c.Send("")), t => t.Contains("Object reference"));
        }

        [Fact]
        public void LogMessagesOldestFirst()
        {
            using var c = new Controller();
            // Before send_log_messages is sent, an unknown command produces no frames.
            Assert.Empty(c.Send("{\"$type\":\"no_such_command\"}"));
            var frames = c.Send("{\"$type\":\"send_log_messages\"},{\"$type\":\"send_log_messages\"},{\"$type\":\"destroy_object\",\"id\":5},{\"$type\":\"teleport_robot\",\"id\":9}");
            // Asking for logs twice must not duplicate them: the two errors give exactly two
            // frames, oldest first. Slot 1 names the command class, and slot 2 holds the text.
            Assert.True(frames.Count == 2, string.Join(",", frames.ConvertAll(Id)));
            Assert.Equal("Robot not found: 9", String(Root(frames[1]), 2));
            Assert.Equal("RALSADEXInput.TeleportRobot", String(Root(frames[1]), 1));
            Assert.Equal("Could not find object in cache with ID: 5", String(Root(frames[0]), 2));
            Assert.Equal((byte)FBOutput.MessageType.error, Byte(Root(frames[1]), 0));
        }
    }
}
