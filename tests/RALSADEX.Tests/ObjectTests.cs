/*
 * Sends JSON command lists through a Controller and checks the byte frames each call returns. One
 * test checks that an added object's id and position come back in a single transforms frame. The
 * other checks that a bundle which fails to load logs two messages, and that the same name can
 * then be added under a new id.
 */
using Xunit;
using static RALSADEX.Tests.Controller;

namespace RALSADEX.Tests
{
    public class ObjectTests
    {
        [Fact]
        public void AddObjectThenSendTransforms()
        {
            using var c = new Controller();
            var frames = c.Send(AddObject("chair", 7, 1, 2, 3) + ",{\"$type\":\"send_transforms\",\"ids\":[7]}");
            var transforms = Root(Assert.Single(Of(frames, "tran")));
            Assert.Equal(new[] { 7 }, Ints(transforms, 0));
            var position = Floats(transforms, 1);
            // The third argument is the number of decimal places compared, so x and z must match
            // to 2 places and y only to 1.
            Assert.Equal(1, position[0], 2);
            Assert.Equal(2, position[1], 1);
            Assert.Equal(3, position[2], 2);
        }

        /// <summary>A name whose bundle was null can be loaded again.</summary>
        [Fact]
        public void NullBundleFreesItsName()
        {
            using var c = new Controller();
            // Log messages are requested first, so the two failure messages come back as the first
            // two frames, in the order the add_object steps raise them.
            var frames = c.Send("{\"$type\":\"send_log_messages\"},{\"$type\":\"add_object\",\"name\":\"chair\",\"url\":\"/no/such.bundle\",\"id\":1}");
            // Slot 2 of each log frame's root holds the message text.
            Assert.Equal("Asset bundle is null: /no/such.bundle", String(Root(frames[0]), 2));
            Assert.Equal("Tried to create null object.", String(Root(frames[1]), 2));
            frames = c.Send(AddObject("chair", 2, 0, 0, 0) + ",{\"$type\":\"send_transforms\"}");
            Assert.Equal(new[] { 2 }, Ints(Root(Assert.Single(Of(frames, "tran"))), 0));
        }
    }
}
