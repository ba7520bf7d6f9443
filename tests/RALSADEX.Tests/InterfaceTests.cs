/*
 * Drives a running player through Controller and checks the binary frames it returns for UI
 * canvases, VR rigs (Oculus Touch, Leap Motion, Fove), keyboard, mouse, first-person avatar input
 * and Linux video capture. Commands are written with single quotes and turned into JSON by J. Each
 * Send returns one step's frames, which helpers pick out by their four-character identifier and
 * read either as FlatBuffers tables or as raw bytes at fixed offsets. Tests that need live input
 * write lines to the player's standard input through Type, then send empty batches until the
 * output changes. Every test makes its own Controller and disposes it with using, so tests share
 * no player state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Google.FlatBuffers;
using Xunit;
using static RALSADEX.Tests.Controller;

namespace RALSADEX.Tests
{
    public class InterfaceTests
    {
        /// <summary>
        /// Passed as the image of add_ui_image and add_ui_cutout; the tests check only the logged
        /// errors, never the image itself.
        /// </summary>
        private const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGP4z8DwHwAFAAH/iZk9HQAAAABJRU5ErkJggg==";
        /// <summary>
        /// Uses single quotes, so it must pass through J, and callers add the comma before any
        /// commands that follow it.
        /// </summary>
        private const string Fove = "{'$type':'send_log_messages'},{'$type':'create_vr_rig','rig_type':'fove_leap_motion'}";

        /// <summary>Commands written with single quotes.</summary>
        private static string J(string json) => json.Replace('\'', '"');

        /// <summary>The texts of the log messages, oldest first.</summary>
        private static List<string> Logs(List<byte[]> frames) => Of(Sized(frames), "logm").ConvertAll(f => String(Root(f), 2));

        /// <summary>The frames that hold data (a command that wrote nothing appends an empty one).</summary>
        private static List<byte[]> Sized(List<byte[]> frames) => frames.Where(f => f.Length >= 8).ToList();

        /// <summary>A float of a struct field of a table.</summary>
        private static float At(Table t, int slot, int index) => t.bb.GetFloat(t.bb_pos + Offset(t, slot) + 4 * index);

        /// <summary>
        /// Polls up to 100 times, 100 ms apart, so it waits about 10 seconds at most, until the
        /// file exists and holds text. It returns that text, an empty string if the file exists but
        /// stayed empty, or null if the file never appeared.
        /// </summary>
        private static string WaitForText(string file)
        {
            for (int i = 0; i < 100 && !(File.Exists(file) && File.ReadAllText(file) != ""); i++)
                Thread.Sleep(100);
            // The file is read once more after the loop, so a timeout still returns whatever the
            // file holds.
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        /// <summary>
        /// A single batch contains six failing commands among valid ones, and the log must list
        /// exactly those six errors in command order.
        /// </summary>
        [Fact]
        public void UiCanvasElementsAndTheirErrors()
        {
            using var c = new Controller();
            var frames = c.Send(J("{'$type':'send_log_messages'},{'$type':'add_ui_canvas','canvas_id':0}," +
                "{'$type':'add_ui_text','canvas_id':0,'id':0,'text':'hello','position':{'x':0,'y':50}}," +
                $"{{'$type':'add_ui_image','canvas_id':0,'id':1,'image':'{Png}','size':{{'x':1,'y':1}}}}," +
                $"{{'$type':'add_ui_cutout','canvas_id':0,'id':2,'base_id':1,'image':'{Png}','size':{{'x':1,'y':1}}}}," +
                "{'$type':'set_ui_text','canvas_id':0,'id':0,'text':'bye'},{'$type':'set_ui_color','canvas_id':0,'id':1,'color':{'r':1,'g':0,'b':0,'a':1}}," +
                "{'$type':'set_ui_element_size','canvas_id':0,'id':1,'size':{'x':8,'y':8}},{'$type':'set_ui_element_rotation','canvas_id':0,'id':1,'angle':30}," +
                "{'$type':'destroy_ui_element','canvas_id':0,'id':2},{'$type':'set_ui_element_depth','canvas_id':0,'id':2,'depth':1}," +
                "{'$type':'set_ui_text','canvas_id':0,'id':1,'text':'x'},{'$type':'add_ui_text','canvas_id':7,'id':0,'text':'x'}," +
                $"{{'$type':'add_ui_cutout','canvas_id':0,'id':3,'base_id':0,'image':'{Png}','size':{{'x':1,'y':1}}}}," +
                "{'$type':'attach_ui_canvas_to_avatar','canvas_id':0},{'$type':'create_avatar','id':'a'},{'$type':'attach_ui_canvas_to_avatar','canvas_id':0}," +
                "{'$type':'destroy_all_ui_canvases'},{'$type':'set_ui_color','canvas_id':0,'id':1,'color':{'r':1,'g':0,'b':0,'a':1}}"));
            // Traced in order: depth is set on element 2 after it was destroyed; set_ui_text
            // targets element 1, which is an image; canvas 7 does not exist; the cutout's base 0
            // is a text; the first attach comes before avatar a is created, while the second one
            // succeeds; set_ui_color comes after destroy_all_ui_canvases.
            Assert.Equal(new[] { "UI element not found: 2", "UI text element not found: 1", "UI canvas 7 not found.",
                "Base rectTransform 0 is not an image.", "Avatar a not found.", "UI canvas 0 not found." }, Logs(frames));
        }

        /// <summary>
        /// With no rig, teleport and attach each log an error and send_vr_rig yields nothing. Once
        /// a rig exists, a batch of rig commands logs nothing, and the pose reflects the teleport
        /// and the 90° turn.
        /// </summary>
        [Fact]
        public void VrRigPoseFollowsTeleportAndRotation()
        {
            using var c = new Controller();
            var frames = c.Send(J("{'$type':'send_log_messages'},{'$type':'teleport_vr_rig','position':{'x':1,'y':0,'z':1}},{'$type':'send_vr_rig'}," +
                "{'$type':'attach_ui_canvas_to_vr_rig'}"));
            Assert.Equal(new[] { "There's no VR rig in the scene!", "No VR rig in the scene." }, Logs(frames));
            Assert.Empty(Of(Sized(frames), "vrri"));
            // The data command's error comes after this frame's log messages were sent.
            Assert.Equal(new[] { "No VR rig found" }, Logs(c.Send(J("{'$type':'create_vr_rig','rig_type':'oculus_touch_robot_hands'},{'$type':'send_vr_rig','frequency':'always'}"))));
            // The Oculus rig is destroyed and replaced by a Fove rig in the same batch, and the
            // always subscription still yields exactly one vrri frame.
            frames = c.Send(J("{'$type':'teleport_vr_rig','position':{'x':1,'y':0,'z':1}},{'$type':'rotate_vr_rig_by','angle':90}," +
                "{'$type':'set_vr_loading_screen','show':true},{'$type':'set_vr_resolution_scale','resolution_scale_factor':3},{'$type':'add_ui_canvas'}," +
                "{'$type':'attach_ui_canvas_to_vr_rig'},{'$type':'destroy_vr_rig'},{'$type':'create_vr_rig','rig_type':'fove_leap_motion'}"));
            Assert.Empty(Logs(frames));
            var rig = Root(Assert.Single(Of(frames, "vrri")));
            // Slot 0 rounds to (1,0,0) after the 90° turn about y. Rounding to three places
            // absorbs the float error that the rotation introduces.
            Assert.Equal(new[] { 1f, 0f, 0f }, Enumerable.Range(0, 3).Select(i => (float)Math.Round(At(rig, 0, i), 3)));
            // Slot 1 equals the teleport target (1,0,1) exactly, with no rounding needed.
            Assert.Equal(new[] { 1f, 0f, 1f }, Enumerable.Range(0, 3).Select(i => At(rig, 1, i)));
            // Slot 5 is the teleport target raised by 1.5 in y, so (1,0,1) becomes (1,1.5,1).
            Assert.Equal(new[] { 1f, 1.5f, 1f }, Enumerable.Range(0, 3).Select(i => (float)Math.Round(At(rig, 5, i), 3)));
            // Slot 3 is offset from the teleport target by 0.3 in both x and z.
            Assert.Equal(new[] { 1.3f, 1f, 1.3f }, Enumerable.Range(0, 3).Select(i => (float)Math.Round(At(rig, 3, i), 3)));
        }

        /// <summary>
        /// Without a rig the button request logs "VR Rig is null". A human-hands rig gives idle
        /// static and button data, and a Leap Motion rig is refused by send_static_oculus_touch.
        /// </summary>
        [Fact]
        public void OculusTouchDataComesFromTheIdleControllers()
        {
            using var c = new Controller();
            var frames = c.Send(J("{'$type':'send_log_messages'},{'$type':'send_oculus_touch_buttons','frequency':'always'}"));
            Assert.Equal(new[] { "VR Rig is null" }, Logs(frames));
            // Each command has its own subscription, so both come.
            frames = c.Send(J("{'$type':'create_vr_rig','rig_type':'oculus_touch_human_hands'},{'$type':'send_static_oculus_touch'},{'$type':'send_oculus_touch_buttons'}"));
            var touch = Root(Assert.Single(Of(frames, "soct")));
            // The three ints in slots 0 to 2 must all be different, and the byte in slot 3 is 1.
            Assert.Equal(3, Enumerable.Range(0, 3).Select(i => Int(touch, i)).Distinct().Count());
            Assert.Equal(1, Byte(touch, 3));
            var buttons = Root(Assert.Single(Of(frames, "octb")));
            // Idle controllers: both int slots are zero, and the float vectors in slots 2 and 3
            // give four zeros together.
            Assert.Equal(new[] { 0, 0 }, new[] { Int(buttons, 0), Int(buttons, 1) });
            Assert.Equal(new[] { 0f, 0f, 0f, 0f }, Floats(buttons, 2).Concat(Floats(buttons, 3)));
            // A human-hands rig is destroyed, so that another takes its place.
            frames = c.Send(J("{'$type':'destroy_vr_rig'},{'$type':'create_vr_rig','rig_type':'oculus_leap_motion'},{'$type':'send_static_oculus_touch'}"));
            Assert.Equal(new[] { "Invalid VR rig type: RALSADEX.VR.OculusLeapMotionRig. Expected: RALSADEX.VR.OculusTouchRig" }, Logs(frames));
            // Only log frames carry data, so the refused command wrote no touch frame.
            Assert.All(Sized(frames), f => Assert.Equal("logm", Id(f)));
        }

        [Fact]
        public void LeapMotionHandsTouchGraspAndPressButtons()
        {
            using var c = new Controller();
            // The block is object 1 at (1,-0.3,1), with 0.37 as AddObject's fifth argument. Rig
            // and Leap data are both subscribed with frequency always.
            c.Send(J(Fove + ",") + AddObject("block", 1, -0.3f, 1, 0.37f) +
                J(",{'$type':'send_vr_rig','frequency':'always'},{'$type':'send_leap_motion','frequency':'always','max_num_collisions_per_bone':3}"));
            // The hands touch the block, but the rig grasps only the objects it knew at its creation or last refresh.
            var frames = c.Send("");
            // Slot 6 of the rig frame is empty because the block was added after the rig was
            // created.
            Assert.Equal(0, Length(Root(Assert.Single(Of(frames, "vrri"))), 6));
            var leap = Root(Assert.Single(Of(frames, "leap")));
            // 96 = 2 hands × 16 bones × 3 slots, matching max_num_collisions_per_bone 3.
            Assert.Equal(96, Length(leap, 0));
            Assert.Equal(50, Length(leap, 5));
            // Each of the left hand's 16 bones touches the block, in its first of 3 slots; the right hand touches nothing.
            Assert.Equal(Enumerable.Range(0, 96).Select(i => i < 48 && i % 3 == 0 ? 1 : 0), Ints(leap, 3).Zip(Bytes(leap, 4), (id, t) => t == 1 ? id : 0));
            // The slot 6 bytes are joined into one digit per button, so 4 buttons give strings
            // such as "0000".
            var buttons = new List<string> { string.Join("", Bytes(leap, 6)) };
            frames = c.Send(J("{'$type':'refresh_leap_motion_rig'},{'$type':'show_leap_motion_hands','show':false}"));
            // After refresh_leap_motion_rig, slot 6 of the rig frame lists the block's ID 1.
            Assert.Equal(new[] { 1 }, Ints(Root(Assert.Single(Of(frames, "vrri"))), 6));
            buttons.Add(string.Join("", Bytes(Root(Assert.Single(Of(frames, "leap"))), 6)));
            // The right hand rests on button 2, which is pressed after half a second of contact and reported once.
            for (int i = 0; i < 40 && !buttons.Contains("0010"); i++)
            {
                Thread.Sleep(50);
                buttons.Add(string.Join("", Bytes(Root(Assert.Single(Of(c.Send(""), "leap"))), 6)));
            }
            // Marking object 1 as a physics helper removes it from the rig's list, which the last
            // assertion checks.
            frames = c.Send(J("{'$type':'ignore_leap_motion_physics_helpers','id':1}"));
            buttons.Add(string.Join("", Bytes(Root(Assert.Single(Of(frames, "leap"))), 6)));
            // Every recorded state is either "0000" or "0010", and "0010" occurs exactly once, so
            // the press appears in a single frame.
            Assert.Equal(new[] { "0010" }, buttons.Where(b => b != "0000"));
            Assert.Equal(0, Length(Root(Assert.Single(Of(frames, "vrri"))), 6));
        }

        [Fact]
        public void FoveGazeHitsAnObjectUntilTilted()
        {
            using var c = new Controller();
            // Block 2 is at (0,1.5,3), straight ahead of the rig, and block 3 is at (3,1.5,0), 90°
            // to the side.
            c.Send(J(Fove + ",") + AddObject("block", 2, 0, 1.5f, 3) + "," + AddObject("block", 3, 3, 1.5f, 0));
            var frames = c.Send(J("{'$type':'send_fove','frequency':'always'},{'$type':'allow_fove_headset_movement','allow':true},{'$type':'allow_fove_headset_rotation'}"));
            Assert.Empty(Logs(frames));
            var fove = Root(Assert.Single(Of(frames, "fove")));
            // Nine floats in slot 0, which is three (0,0,1) directions.
            Assert.Equal(new[] { 0f, 0f, 1f, 0f, 0f, 1f, 0f, 0f, 1f }, Floats(fove, 0));
            Assert.Equal(new byte[] { 1, 1 }, Bytes(fove, 1));
            Assert.Equal(new byte[] { 1, 1, 1 }, Bytes(fove, 2));
            Assert.Equal(new byte[] { 1, 1, 1 }, Bytes(fove, 3));
            // All three hit IDs name block 2, the block straight ahead.
            Assert.Equal(new[] { 2, 2, 2 }, Ints(fove, 4));
            // The ninth float of slot 5 and the float in slot 6 both read 2.85.
            Assert.Equal(2.85f, Floats(fove, 5)[8], 3);
            Assert.Equal(2.85f, Float(fove, 6), 3);
            Assert.Equal(0, Byte(fove, 7));
            // After calibration starts, the byte in slot 7 becomes 1. The 20° tilt clears the hit
            // bytes in slots 2 and 3.
            fove = Root(Assert.Single(Of(c.Send(J("{'$type':'start_fove_calibration','profile_name':'p1'},{'$type':'tilt_fove_rig_by','angle':20}")), "fove")));
            Assert.Equal(new byte[] { 0, 0, 0 }, Bytes(fove, 2));
            Assert.Equal(new byte[] { 0, 0, 0 }, Bytes(fove, 3));
            Assert.Equal(1, Byte(fove, 7));
            // Turned to the side, the gaze depth is the distance along the gaze to the hit.
            fove = Root(Assert.Single(Of(c.Send(J("{'$type':'tilt_fove_rig_by','angle':-20},{'$type':'rotate_vr_rig_by','angle':90}")), "fove")));
            // Tilting by -20° undoes the tilt. After the 90° turn all three hits name block 3,
            // which is also 3 away, so the depth is 2.85 again.
            Assert.Equal(new[] { 3, 3, 3 }, Ints(fove, 4));
            Assert.Equal(2.85f, Float(fove, 6), 3);
        }

        /// <summary>Writes a line to the player's keyboard and mouse, then sends frames until one's output shows it.</summary>
        private static List<byte[]> Type(Controller c, string line, Func<List<byte[]>, bool> shows)
        {
            c.Player.StandardInput.WriteLine(line);
            // The 20-second deadline bounds the loop. The last frames are returned even if shows
            // never held, which leaves the failure to the caller's assertion.
            var end = DateTime.Now.AddSeconds(20);
            List<byte[]> frames;
            // At least one step is always sent, so the result is fresh output even when the line
            // has already taken effect.
            do frames = c.Send("");
            while (!shows(frames) && DateTime.Now < end);
            return frames;
        }

        /// <summary>The one frame of a kind.</summary>
        private static byte[] One(List<byte[]> frames, string id) => Assert.Single(Of(frames, id));

        /// <summary>The keys pressed, held and released, as "pressed|held|released".</summary>
        private static string Keys(List<byte[]> frames)
        {
            // Slots 0, 1 and 2 are string vectors. Each element is a 4-byte offset, so element i
            // is read at the vector start plus 4·i.
            var t = Root(One(frames, "keyb"));
            return string.Join("|", Enumerable.Range(0, 3).Select(slot =>
                string.Join(",", Enumerable.Range(0, Length(t, slot)).Select(i => t.__string(t.__vector(Offset(t, slot)) + 4 * i)))));
        }

        [Fact]
        public void KeyboardAndMouseReportPressedHeldAndReleased()
        {
            using var c = new Controller();
            // send_keyboard is subscribed twice, yet Keys needs exactly one keyb frame per step.
            var frames = c.Send(J("{'$type':'send_keyboard','frequency':'always'},{'$type':'send_keyboard','frequency':'always'}," +
                "{'$type':'send_mouse','frequency':'always'},{'$type':'set_cursor','visible':false,'locked':true},{'$type':'create_avatar'}," +
                "{'$type':'send_mouse_raycast','id':1}") + "," + AddObject("block", 2, 0, 0, 3));
            Assert.Equal("||", Keys(frames));
            // Before the mouse has moved, the raycast's slot 2 byte is 0.
            Assert.Equal(0, Byte(Root(One(frames, "rayc")), 2));
            // W is reported as pressed in the first frame that changes, then as held, then as
            // released after "up", then not at all.
            Assert.Equal("W||", Keys(Type(c, "key W down", f => Keys(f) != "||")));
            Assert.Equal("|W|", Keys(c.Send("")));
            Assert.Equal("||W", Keys(Type(c, "key W up", f => Keys(f) != "|W|")));
            Assert.Equal("||", Keys(c.Send("")));
            // The mouse at the middle of the screen points at the block.
            var mouse = One(Type(c, "mouse 128 128", f => BitConverter.ToSingle(One(f, "mous"), 11) != 0), "mous");
            Assert.Equal((128f, 128f), (BitConverter.ToSingle(mouse, 11), BitConverter.ToSingle(mouse, 15)));
            var ray = Root(One(c.Send(J("{'$type':'send_mouse_raycast','id':1}")), "rayc"));
            // The raycast's slot 2 byte is now 1, and the int in slot 4 is object 2.
            Assert.Equal((1, 2), (Byte(ray, 2), Int(ray, 4)));
            // A button is down, held and up, and isn't a key.
            frames = Type(c, "key Mouse0 down", f => One(f, "mous")[8] != 0);
            // Mouse0 down sets byte 8 to 1 and leaves bytes 9 and 10 at 0.
            Assert.Equal(new byte[] { 1, 0, 0 }, One(frames, "mous")[8..11]);
            Assert.Equal("||", Keys(frames));
            // Byte 8 then goes through 2 (held), 4 (after up) and 0.
            Assert.Equal(2, One(c.Send(""), "mous")[8]);
            Assert.Equal(4, One(Type(c, "key Mouse0 up", f => One(f, "mous")[8] != 2), "mous")[8]);
            Assert.Equal(0, One(c.Send(""), "mous")[8]);
        }

        [Fact]
        public void FirstPersonAvatarWalksAndTurnsOnTheAxes()
        {
            using var c = new Controller();
            c.Send(J("{'$type':'create_avatar','id':'a','type':'A_First_Person'},{'$type':'send_fast_avatars','frequency':'always'}"));
            // With no input, two consecutive frames have identical bytes.
            var before = One(c.Send(""), "fava");
            Assert.Equal(before, One(c.Send(""), "fava"));
            var walked = One(Type(c, "axis Vertical 1", f => !One(f, "fava").SequenceEqual(before)), "fava");
            // One step along its forward (+z), with no turn.
            Assert.Equal(0, BitConverter.ToSingle(walked, 8));
            Assert.Equal(0.03f, BitConverter.ToSingle(walked, 16), 4);
            Assert.Equal(before[20..], walked[20..]);
            // It turns right by 12° a step, and then walks that way.
            var turned = One(Type(c, "axis Mouse X 10", f => BitConverter.ToSingle(One(f, "fava"), 24) != 0), "fava");
            // For a 12° (π/15) turn about y, a quaternion's y component is sin(π/30), about
            // 0.1045.
            Assert.Equal(Math.Sin(Math.PI / 30), BitConverter.ToSingle(turned, 24), 3);
            // The next step moves x by 0.03·sin(π/15), about 0.00624, which is one 0.03 step along
            // a 12° heading.
            Assert.Equal(0.03 * Math.Sin(Math.PI / 15), BitConverter.ToSingle(One(c.Send(""), "fava"), 8) - BitConverter.ToSingle(turned, 8), 4);
        }

        [Fact]
        public void VideoCaptureArgumentsAndErrors()
        {
            using var c = new Controller();
            // A fresh temp directory keeps runs apart. The output path sits in a subdirectory v
            // that does not exist yet.
            string dir = Path.Combine(Path.GetTempPath(), "video_" + Guid.NewGuid().ToString("N")), path = Path.Combine(dir, "v", "a.mp4");
            var frames = c.Send(J("{'$type':'send_log_messages'},{'$type':'start_video_capture_windows','output_path':'" + path + "'}," +
                "{'$type':'start_video_capture_linux','output_path':'" + path + "','ffmpeg':'" + dir + "/ffmpeg','audio':false,'log_args':true," +
                "'display':1,'screen':2,'position':{'x':10,'y':20}}"));
            var logs = Logs(frames);
            Assert.Equal(3, logs.Count);
            // The Windows command is refused on this Linux player.
            Assert.Equal("Incorrect platform: LinuxPlayer", logs[0]);
            // 256x256 is the screen size. ":1.2" comes from display 1 and screen 2, "+10,20" comes
            // from position, and the output path is quoted.
            Assert.Equal($"-video_size 256x256 -framerate 60 -f x11grab -i :1.2+10,20 -c:v h264 -qp 1 -preset ultrafast -y -pix_fmt yuv420p \"{path}\"", logs[1]);
            Assert.Contains(dir + "/ffmpeg", logs[2]);
            // Starting the capture created the output path's missing directory v.
            Assert.True(Directory.Exists(Path.Combine(dir, "v")));
            // A capture that failed to start doesn't hold back the next one.
            frames = c.Send("{\"$type\":\"start_video_capture_linux\",\"output_path\":\"" + path + "\",\"ffmpeg\":\"/bin/sh\",\"override_args\":\"-c \\\"head -c 1 > " + dir + "/a.txt\\\"\"},{\"$type\":\"stop_video_capture\"}");
            Assert.Empty(Logs(frames));
            // The byte the process received is "q".
            Assert.Equal("q", WaitForText(Path.Combine(dir, "a.txt")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void VideoCaptureProcessGetsQuitKeyOnReplaceStopAndQuit()
        {
            using var c = new Controller();
            string dir = Path.Combine(Path.GetTempPath(), "video_" + Guid.NewGuid().ToString("N"));
            // Start builds a capture command whose process copies one input byte into the file
            // name under dir.
            string Start(string name) => "{\"$type\":\"start_video_capture_linux\",\"output_path\":\"" + dir + "/v.mp4\",\"ffmpeg\":\"/bin/sh\"," +
                "\"override_args\":\"-c \\\"head -c 1 > " + dir + "/" + name + "\\\"\"}";
            // Starting b replaces a, so a receives "q" while b keeps running.
            c.Send(Start("a") + "," + Start("b"));
            Assert.Equal("q", WaitForText(Path.Combine(dir, "a")));
            // After 300 ms, b's file exists but is still empty, so b has not received anything
            // yet.
            Thread.Sleep(300);
            Assert.Equal("", File.ReadAllText(Path.Combine(dir, "b")));
            // Stopping sends "q" to b, and the next start launches c.
            c.Send("{\"$type\":\"stop_video_capture\"}," + Start("c"));
            Assert.Equal("q", WaitForText(Path.Combine(dir, "b")));
            // terminate is posted without waiting for frames, and c receives "q" while the player
            // quits.
            c.Post("{\"$type\":\"terminate\"}");
            Assert.True(c.Exited(out _));
            Assert.Equal("q", WaitForText(Path.Combine(dir, "c")));
            Directory.Delete(dir, true);
        }
    }
}
