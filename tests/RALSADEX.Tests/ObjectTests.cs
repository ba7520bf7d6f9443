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
            Assert.Equal(1, position[0], 2);
            Assert.Equal(2, position[1], 1);
            Assert.Equal(3, position[2], 2);
        }
    }
}
