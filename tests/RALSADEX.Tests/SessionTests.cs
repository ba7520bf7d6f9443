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
            var frames = c.Send("{\"$type\":\"set_time_step\",\"time_step\":0.02},{\"$type\":\"set_target_framerate\",\"framerate\":30}," +
                "{\"$type\":\"set_gravity_vector\",\"gravity\":{\"x\":0,\"y\":0,\"z\":0}},{\"$type\":\"set_physics_solver_iterations\",\"iterations\":8}," +
                "{\"$type\":\"set_sleep_threshold\",\"sleep_threshold\":0.01},{\"$type\":\"send_framerate\"}");
            var framerate = Root(Assert.Single(Of(frames, "frat")));
            Assert.Equal(30, Int(framerate, 0));
            Assert.Equal(0.02f, Float(framerate, 2));
            int before = c.Frame;
            c.Send("{\"$type\":\"step_physics\",\"frames\":10}");
            Assert.Equal(before + 11, c.Frame);
            c.Send("{\"$type\":\"simulate_physics\",\"value\":false},{\"$type\":\"step_physics\",\"frames\":3}");
            Assert.Equal(before + 15, c.Frame);
        }

        [Fact]
        public void VersionJunkAndTerminate()
        {
            using var c = new Controller();
            var frames = c.Send("{\"$type\":\"set_socket_timeout\",\"timeout\":2000,\"max_retries\":5},{\"$type\":\"send_version\"},{\"$type\":\"send_junk\",\"length\":64}");
            var version = Assert.Single(Of(frames, "vers"));
            Assert.Equal(1, version[8]);
            Assert.Equal("1.0.0", Encoding.UTF8.GetString(version, 10, version[9]));
            Assert.Equal(64, Length(Root(Assert.Single(Of(frames, "junk"))), 0));
            c.Send("{\"$type\":\"no_such_command\"}");
            c.Post("{\"$type\":\"terminate\"}");
            Assert.True(c.Exited(out int code));
            Assert.Equal(0, code);
        }

        [Fact]
        public void ErrorHandlingQuits()
        {
            using var c = new Controller();
            c.Send("{\"$type\":\"set_error_handling\",\"error\":false}");
            c.Send("{\"$type\":\"no_such_command\"}");
            c.Post("{\"$type\":\"set_error_handling\",\"error\":true},{\"$type\":\"no_such_command\"}");
            Assert.True(c.Exited(out int code));
            Assert.Equal(1, code);
        }

        [Fact]
        public void LogMessagesNewestFirst()
        {
            using var c = new Controller();
            Assert.Empty(c.Send("{\"$type\":\"no_such_command\"}"));
            var frames = c.Send("{\"$type\":\"send_log_messages\"},{\"$type\":\"send_log_messages\"},{\"$type\":\"first_unknown\"},{\"$type\":\"second_unknown\"}");
            Assert.True(frames.Count == 2, string.Join(",", frames.ConvertAll(Id)));
            Assert.Contains("second_unknown", String(Root(frames[0]), 2));
            Assert.Contains("first_unknown", String(Root(frames[1]), 2));
            Assert.Equal((byte)FBOutput.MessageType.error, Byte(Root(frames[0]), 0));
        }
    }
}
