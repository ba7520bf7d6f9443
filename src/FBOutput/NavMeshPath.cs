/*
 * Builds a FlatBuffers table holding a byte vector, a one-byte state and an int id, then finishes
 * it as the root buffer tagged with the identifier "path". Callers first make the byte vector with
 * CreatePathVectorBlock, pass its offset to CreateNavMeshPath, and then call
 * FinishNavMeshPathBuffer.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct NavMeshPath : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool NavMeshPathBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "path"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public NavMeshPath __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<NavMeshPath> CreateNavMeshPath(FlatBufferBuilder builder,
      VectorOffset pathOffset = default(VectorOffset),
      PathState state = 0,
      int id = 0) {
    builder.StartTable(3);
    // The int and offset are added before the one-byte state so that the 4-byte values are placed
    // first. The slot numbers, not this order, decide which field each value fills. An id of 0, a
    // state of 0 or a default offset equals the default and is left out.
    builder.AddInt(2, id, 0);
    builder.AddOffset(0, pathOffset.Value, 0);
    builder.AddByte(1, (byte)state, 0);
    return new Offset<NavMeshPath>(builder.EndTable());
  }

  public static VectorOffset CreatePathVectorBlock(FlatBufferBuilder builder, byte[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static void FinishNavMeshPathBuffer(FlatBufferBuilder builder, Offset<NavMeshPath> offset) { builder.Finish(offset.Value, "path"); }
}


}
