// The code imports the FlatBuffers runtime as namespace FlatBuffers; Google.FlatBuffers is imported for the whole project.
namespace FlatBuffers
{
}
