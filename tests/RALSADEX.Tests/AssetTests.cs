/*
 * Tests asset loading, scenes, objects, reports, materials and lighting by sending JSON command
 * lists through a Controller and checking the reply frames. Frames are picked by their four-letter
 * type tag and read as FlatBuffers tables, and log messages are compared as texts. Downloads are
 * tested against Serve, a loopback HTTP server that records every request and can answer with a
 * bundle, a 429 with Retry-After, a 404, or nothing at all. Each test uses its own Controller, so
 * state such as cached bundles or object ids is carried only across the Send calls within a single
 * test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Google.FlatBuffers;
using Xunit;
using static RALSADEX.Tests.Controller;

namespace RALSADEX.Tests
{
    public class AssetTests
    {
        /// <summary>
        /// A command asking for log messages; most tests send it first, ahead of the commands whose
        /// messages they check.
        /// </summary>
        private const string Logs = "{\"$type\":\"send_log_messages\"}";
        /// <summary>
        /// A file URL to a bundle that does not exist, so any load from it fails with a null
        /// bundle.
        /// </summary>
        private const string Missing = "file:///no/such.bundle";

        [Fact]
        public void CachedBundleIsNotDownloadedAgainUntilUnloaded()
        {
            var requests = new List<string>();
            // With a single response, every request to this server gets the chair bundle's
            // contents, and each request is recorded in the requests list.
            string url = $"http://127.0.0.1:{Serve(requests, Ok(File.ReadAllText(Bundle("chair"))))}/chair";
            using var c = new Controller();
            // Both objects name the same bundle URL; retry is off, so a failed download would not
            // hide behind a second attempt.
            var frames = c.Send(Logs + ",{\"$type\":\"set_download_timeout\",\"timeout\":5,\"retry\":false}," + Add("add_object", "chair", url, 1) + "," +
                Add("add_object", "chair", url, 2) + ",{\"$type\":\"send_transforms\"}");
            Assert.Equal(new[] { 1, 2 }, Ints(Root(Assert.Single(Of(frames, "tran"))), 0).OrderBy(i => i));
            // Only one request arrives, so the second add_object took the bundle from the cache
            // instead of downloading it again.
            Assert.Single(requests);
            // After the model bundles and unused assets are unloaded, the name "chair" is no
            // longer served from the cache, so adding it from the missing URL fails.
            frames = c.Send("{\"$type\":\"unload_asset_bundles\",\"bundle_type\":\"models\"},{\"$type\":\"unload_unused_assets\"}," + Add("add_object", "chair", Missing, 3));
            Assert.Equal(new[] { "Asset bundle is null: " + Missing, "Tried to create null object." }, Texts(frames));
            // Loading the chair again from its real file URI succeeds, and the new id 4 is listed.
            frames = c.Send(Add("add_object", "chair", new Uri(Bundle("chair")).AbsoluteUri, 4) + ",{\"$type\":\"send_transforms\"}");
            Assert.Contains(4, Ints(Root(Assert.Single(Of(frames, "tran"))), 0));
        }

        [Fact]
        public void DownloadTimesOutAndRetriesAfterTooManyRequests()
        {
            var requests = new List<string>();
            // A null responses array makes the server accept and read the request but never
            // answer, so the one-second timeout runs out.
            string silent = $"http://127.0.0.1:{Serve(requests, null)}/chair";
            using var c = new Controller();
            var frames = c.Send(Logs + ",{\"$type\":\"set_download_timeout\",\"timeout\":1,\"retry\":false}," + Add("add_object", "chair", silent, 1));
            Assert.Equal(new[] { "Network error (the request might have timed out): " + silent + " Status code: 0", "Tried to create null object." }, Texts(frames));
            // A fresh list, so the count of requests to the second server starts at zero.
            requests = new List<string>();
            // The first request gets a 429 with Retry-After 0; the second and any later request
            // get the bundle, because the last response repeats.
            string busy = $"http://127.0.0.1:{Serve(requests, "HTTP/1.1 429 Too Many Requests\r\nRetry-After: 0\r\nContent-Length: 0\r\n\r\n", Ok(File.ReadAllText(Bundle("chair"))))}/chair";
            frames = c.Send("{\"$type\":\"set_download_timeout\",\"timeout\":5}," + Add("add_object", "chair", busy, 2) + ",{\"$type\":\"send_transforms\"}");
            Assert.Equal(new[] { "429 (too many requests) for: " + busy + " Waiting for 0 seconds before trying again.", "Trying again..." }, Texts(frames));
            Assert.Equal(new[] { 2 }, Ints(Root(Assert.Single(Of(frames, "tran"))), 0));
            // Exactly two requests: the refused one and the single retry after the zero-second
            // wait.
            Assert.Equal(2, requests.Count);
        }

        [Fact]
        public void StreamedSceneRegionsRoofAndReplacement()
        {
            using var c = new Controller();
            string room = "{\"$type\":\"add_scene\",\"name\":\"room\",\"url\":\"" + Bundle("room") + "\",\"convexify\":true}";
            // Ray(1) is cast straight down from (8, 5, 8) to (8, 0, 8), onto the room from above.
            var frames = c.Send(Logs + "," + room + ",{\"$type\":\"send_scene\"},{\"$type\":\"send_scene_regions\"}," + Ray(1));
            var scene = Root(Assert.Single(Of(frames, "scen")));
            Assert.Equal(new[] { "room", Bundle("room") }, new[] { String(scene, 0), String(scene, 1) });
            var regions = Root(Assert.Single(Of(frames, "sreg")));
            Assert.Equal(1, Length(regions, 0));
            // The regions are inline structs: one int followed by six floats, read at 4-byte steps
            // from the start of the vector.
            int start = regions.__vector(Offset(regions, 0));
            Assert.Equal(0, regions.bb.GetInt(start));
            Assert.Equal(new[] { 1f, 0, 2, 4, 3, 6 }, Enumerable.Range(1, 6).Select(i => regions.bb.GetFloat(start + 4 * i)));
            // With the roof shown, the downward ray's byte in slot 2 is 1; after
            // set_floorplan_roof hides it, the same ray gives 0.
            Assert.Equal(1, Byte(Root(Assert.Single(Of(frames, "rayc"))), 2));
            frames = c.Send("{\"$type\":\"set_floorplan_roof\",\"show\":false}," + Ray(2) + "," + AddObject("chair", 1, 0, 0, 0));
            Assert.Equal(0, Byte(Root(Assert.Single(Of(frames, "rayc"))), 2));
            // Adding a second scene replaces the room: the chair added earlier as id 1 is no
            // longer among the transforms.
            frames = c.Send("{\"$type\":\"add_scene\",\"name\":\"hall\",\"url\":\"" + Bundle("hall") + "\"},{\"$type\":\"send_transforms\"}");
            Assert.Equal(0, Length(Root(Assert.Single(Of(frames, "tran"))), 0));
            Assert.Equal(new[] { "There's no directional light in the scene." }, Texts(frames));
            // A failed scene load leaves the current scene in place, so send_scene still names the
            // hall.
            frames = c.Send("{\"$type\":\"add_scene\",\"name\":\"gone\",\"url\":\"" + Missing + "\"},{\"$type\":\"send_scene\"}");
            Assert.Equal(new[] { "Asset bundle is null: " + Missing, "Tried to load null scene." }, Texts(frames));
            Assert.Equal("hall", String(Root(Assert.Single(Of(frames, "scen"))), 0));
        }

        [Fact]
        public void AddPlaceAndDestroyModelObjects()
        {
            using var c = new Controller();
            // The [..^1] slice drops the closing brace of the second add_object command, so
            // scale_factor and affordance_points are added as fields of that same command.
            var frames = c.Send(Logs + "," + AddObject("chair", 1, 0, 0, 0) + "," + AddObject("chair", 2, 1, 0, 0)[..^1] +
                ",\"scale_factor\":2,\"affordance_points\":[{\"x\":0,\"y\":1,\"z\":0}]},{\"$type\":\"send_transforms\",\"ids\":[1,2]}," +
                "{\"$type\":\"send_scales\",\"ids\":[2]},{\"$type\":\"send_static_empty_objects\"}");
            var transforms = Root(Assert.Single(Of(frames, "tran")));
            Assert.Equal(new[] { 1, 2 }, Ints(transforms, 0));
            // Positions come as three floats per object, so index 0 is the first coordinate of
            // object 1 and index 3 that of object 2.
            Assert.Equal(new[] { 0f, 1 }, new[] { Floats(transforms, 1)[0], Floats(transforms, 1)[3] });
            Assert.Equal(new[] { 2f, 2, 2 }, Floats(Root(Assert.Single(Of(frames, "scal"))), 1));
            // The test expects the id in the static empty objects frame to equal the first number
            // drawn from a Random seeded with 2.
            int seeded = new Random(2).Next();
            Assert.Equal(new[] { 2, seeded }, Ints(Root(Assert.Single(Of(frames, "semp"))), 0));
            // Object 1 is destroyed, id 3 does not exist, and re-adding id 2 clashes with the
            // existing object, which the logs report as renumbered to the seeded value.
            frames = c.Send("{\"$type\":\"destroy_object\",\"id\":1},{\"$type\":\"destroy_object\",\"id\":3}," + AddObject("chair", 2, 0, 0, 0) +
                ",{\"$type\":\"send_transforms\"}");
            Assert.Equal(new[] { 2, seeded }, Ints(Root(Assert.Single(Of(frames, "tran"))), 0).OrderBy(i => i));
            Assert.Equal(new[] { "Could not find object in cache with ID: 3",
                "Object with ID 2 already exists in the cache. This object has been given a new ID: " + seeded }, Texts(frames));
        }

        [Fact]
        public void ModelAndMaterialReports()
        {
            using var c = new Controller();
            // The model report runs on the bundle without leaving object 1 in the scene.
            var frames = c.Send(Add("send_model_report", "cabinet", Bundle("report_cabinet"), 1) + ",{\"$type\":\"send_transforms\"}");
            Assert.DoesNotContain(1, Ints(Root(Assert.Single(Of(frames, "tran"))), 0));
            var reports = Of(frames, "logm").Select(Root).ToList();
            // Slot 1 is the empty string in every log frame, and slot 2 carries the message text.
            Assert.All(reports, r => Assert.Equal("", String(r, 1)));
            Assert.Equal(new[] { "Root object doesn't have colliders.", "HingeJoint door_l has limits: -90 0 but useLimits is false.",
                "Joint door_r doesn't have a connecting body." }, reports.Select(r => String(r, 2)));
            // With a bundle that cannot be downloaded, the report logs the failure and then fails
            // to destroy object 1, since it was never cached.
            frames = c.Send(Add("send_model_report", "cabinet", Missing, 1));
            Assert.Equal(new[] { "Failed to download asset bundle.", "Could not destroy object: 1(object does not exist in the cache.) [RALSADEX.ProcGenSceneRoot]" },
                Of(frames, "logm").Select(f => String(Root(f), 2)));
            // Both report commands act on the same cotton material, and their messages arrive in
            // the order asserted below.
            frames = c.Send(Add("send_material_properties_report", "cotton", Bundle("materials"), 0) + "," + Add("send_material_report", "cotton", Bundle("materials"), 0));
            Assert.Equal(new[] { "RenderQueue 2450", "_BumpScale 1", "_UVSec 0", "_Mode 3", "_SrcBlend 0", "_DstBlend 0", "_ZWrite 0" },
                Of(frames, "logm").Select(f => String(Root(f), 2)));
        }

        [Fact]
        public void MaterialsAndHdriSkybox()
        {
            using var c = new Controller();
            // The room and the cotton material are loaded first; cloth 5 relies on that material
            // being loaded.
            c.Send(Logs + ",{\"$type\":\"add_scene\",\"name\":\"room\",\"url\":\"" + Bundle("room") + "\"}," + Add("add_material", "cotton", Bundle("materials"), 0));
            var frames = c.Send("{\"$type\":\"add_hdri_skybox\",\"name\":\"sky\",\"url\":\"" + Bundle("sky") + "\",\"exposure\":1.2,\"initial_skybox_rotation\":400," +
                "\"sun_elevation\":30,\"sun_initial_angle\":90,\"sun_intensity\":1.5},{\"$type\":\"send_lights\"}");
            var sun = Element(Root(Assert.Single(Of(frames, "ligh"))), 0, 0);
            Assert.Equal(1.5f, Float(sun, 2));
            // The sun's rotation must match Euler(30, 90, 0), the sun_elevation and
            // sun_initial_angle sent above.
            AssertRotation(30, 90, 0, sun);
            var requests = new List<string>();
            // This server answers every request with 404, so the silk material never loads.
            string url = $"http://127.0.0.1:{Serve(requests, "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\n\r\n")}/silk";
            // Cloth 5 with cotton gives no message; cloth 6 with silk only reports that the
            // material hasn't been loaded.
            frames = c.Send(Add("add_material", "silk", url, 0) + ",{\"$type\":\"create_obi_solver\"}," + Cloth(5, "cotton") + "," + Cloth(6, "silk"));
            Assert.Equal(new[] { "404 Error: " + url, "Material hasn't been loaded: silk" }, Texts(frames));
        }

        [Fact]
        public void LightingAndRenderSettings()
        {
            using var c = new Controller();
            // Before any scene exists, send_lights gives at least one frame shorter than 8 bytes.
            Assert.Contains(c.Send(Logs + ",{\"$type\":\"send_lights\"}"), f => f.Length < 8);
            // The warning text is read from the frames of the following, empty Send.
            Assert.Equal(new[] { "The scene hasn't been initialized and there are no lights yet." }, Texts(c.Send("")));
            var frames = c.Send("{\"$type\":\"add_scene\",\"name\":\"room\",\"url\":\"" + Bundle("room") + "\"},{\"$type\":\"set_shadow_strength\",\"strength\":0.3}," +
                "{\"$type\":\"set_ambient_intensity\",\"intensity\":0.5},{\"$type\":\"set_render_quality\",\"render_quality\":2}," +
                "{\"$type\":\"set_screen_size\",\"width\":512,\"height\":512},{\"$type\":\"send_lights\"},{\"$type\":\"send_post_process\"}");
            var lights = Root(Assert.Single(Of(frames, "ligh")));
            // The room holds one light in each of the two vectors of the lights frame.
            Assert.Equal(new[] { 1, 1 }, new[] { Length(lights, 0), Length(lights, 1) });
            var sun = Element(lights, 0, 0);
            Assert.Equal(1.25f, Float(sun, 2));
            AssertRotation(50, -30, 0, sun);
            var lamp = Element(lights, 1, 0);
            // The lamp's position is an inline struct at slot 1, read as three floats: (0, 2, 1).
            Assert.Equal(new[] { 0f, 2, 1 }, Enumerable.Range(0, 3).Select(i => lamp.bb.GetFloat(lamp.bb_pos + Offset(lamp, 1) + 4 * i)));
            Assert.Equal(4f, Float(lamp, 3));
            var post = Root(Assert.Single(Of(frames, "post")));
            // The floats 1, 5.6 and 10 equal the starting values of the stub's thicknessModifier,
            // aperture and focusDistance.
            Assert.Equal(new byte[] { 1, 1, 1 }, new[] { Byte(post, 0), Byte(post, 8), Byte(post, 9) });
            Assert.Equal(new[] { 1f, 5.6f, 10 }, new[] { Float(post, 2), Float(post, 3), Float(post, 4) });
        }

        /// <summary>
        /// Doubled braces give literal braces, so Add("add_object", "chair", url, 1) yields
        /// {"$type":"add_object","name":"chair","url":url,"id":1} with url in quotes.
        /// </summary>
        private static string Add(string type, string name, string url, int id) =>
            $"{{\"$type\":\"{type}\",\"name\":\"{name}\",\"url\":\"{url}\",\"id\":{id}}}";

        private static string Cloth(int id, string material) =>
            $"{{\"$type\":\"create_obi_cloth_sheet\",\"id\":{id},\"cloth_material\":{{\"visual_material\":\"{material}\"}}}}";

        /// <summary>
        /// A vertical ray from (8, 5, 8) straight down to (8, 0, 8).
        /// </summary>
        private static string Ray(int id) =>
            $"{{\"$type\":\"send_raycast\",\"id\":{id},\"origin\":{{\"x\":8,\"y\":5,\"z\":8}},\"destination\":{{\"x\":8,\"y\":0,\"z\":8}}}}";

        /// <summary>The texts of the log messages among the frames, oldest first.</summary>
        private static Table Element(Table t, int slot, int i) => new Table(t.__indirect(t.__vector(Offset(t, slot)) + 4 * i), t.bb);

        /// <summary>
        /// Reads the light's quaternion from slot 1 and compares it with Euler(x, y, z) by the
        /// absolute value of their dot product, because q and -q give the same rotation: an
        /// identical unit quaternion gives 1 and a negated one gives -1, and both pass.
        /// </summary>
        private static void AssertRotation(float x, float y, float z, Table light)
        {
            var q = UnityEngine.Quaternion.Euler(x, y, z);
            int at = light.bb_pos + Offset(light, 1);
            float dot = new[] { q.x, q.y, q.z, q.w }.Select((e, i) => light.bb.GetFloat(at + 4 * i) * e).Sum();
            Assert.True(Math.Abs(dot) > 0.9999f, "rotation " + dot);
        }

        /// <summary>
        /// Content-Length counts UTF-8 bytes, not characters, so a body with non-ASCII text still
        /// gets the right length.
        /// </summary>
        private static string Ok(string body) => $"HTTP/1.1 200 OK\r\nContent-Length: {Encoding.UTF8.GetByteCount(body)}\r\n\r\n{body}";

        /// <summary>
        /// A loopback HTTP server that gives the n-th request the n-th response (the last for the
        /// rest), or never answers if there is none; returns its port.
        /// </summary>
        private static int Serve(List<string> requests, params string[] responses)
        {
            // Port 0 lets the system pick a free port, which is read back from the endpoint at the
            // end.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The accept loop runs in the background for the rest of the process; each
            // connection's first read, of up to 4096 bytes, is taken as the whole request.
            Task.Run(async () =>
            {
                while (true)
                {
                    var client = await listener.AcceptTcpClientAsync();
                    var stream = client.GetStream();
                    var buffer = new byte[4096];
                    int n = await stream.ReadAsync(buffer);
                    int count;
                    // The test thread reads the same list while this loop adds to it, so the add
                    // and the count are taken under one lock.
                    lock (requests)
                    {
                        requests.Add(Encoding.ASCII.GetString(buffer, 0, n));
                        count = requests.Count;
                    }
                    // With no responses, the connection is left open and unanswered, which makes
                    // the client wait until its timeout.
                    if (responses == null)
                        continue;
                    // The index is the request's number capped at the last response: with two
                    // responses, request 1 gets index 0, request 2 index 1 and request 3 min(3, 2)
                    // - 1 = 1.
                    await stream.WriteAsync(Encoding.UTF8.GetBytes(responses[Math.Min(count, responses.Length) - 1]));
                    // The connection is closed after each answer, so every request needs a new
                    // connection.
                    client.Close();
                }
            });
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }
    }
}
