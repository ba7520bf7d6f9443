/*
 * Builds an empty buffer for every FBOutput table that has a static Finish<Name>Buffer method and
 * reads its 4-byte file identifier. It then checks that no two tables share an identifier and that
 * none uses one of the seven identifiers listed in the last assertion.
 */
using System;
using System.Linq;
using System.Text;
using Google.FlatBuffers;
using Xunit;

namespace RALSADEX.Tests
{
    public class FBOutputTests
    {
        /// <summary>Every controller tells the frames apart by their file identifiers.</summary>
        [Fact]
        public void NoTwoTablesShareAnIdentifier()
        {
            var ids = typeof(FBOutput.LogMessage).Assembly.GetTypes().Where(t => t.Namespace == "FBOutput")
                .Select(t => t.GetMethod("Finish" + t.Name + "Buffer")).Where(m => m != null)
                .Select(m =>
                {
                    var fbb = new FlatBufferBuilder(1);
                    fbb.StartTable(0);
                    var offset = Activator.CreateInstance(m.GetParameters()[1].ParameterType, fbb.EndTable());
                    m.Invoke(null, new[] { fbb, offset });
                    return Encoding.ASCII.GetString(fbb.SizedByteArray(), 4, 4);
                }).ToList();
            Assert.True(ids.Count > 50);
            // The count stays equal only if no identifier repeats and none of the seven appears
            // among them.
            Assert.Equal(ids.Count, ids.Concat(new[] { "vers", "avid", "fava", "fims", "ftra", "obid", "mous" }).Distinct().Count() - 7);
        }
    }
}
