/*
 * Builds a root table tagged "over" that holds an id, an int vector and two flags. The vector must
 * be created before CreateOverlap, and FinishOverlapBuffer closes the buffer.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Overlap : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool OverlapBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "over"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Overlap __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Overlap> CreateOverlap(FlatBufferBuilder builder,
      int id = 0,
      VectorOffset objectIdsOffset = default(VectorOffset),
      bool unknownObject = false,
      bool environment = false) {
    builder.StartTable(4);
    builder.AddOffset(1, objectIdsOffset.Value, 0);
    builder.AddInt(0, id, 0);
    // The one-byte bools are added after the 4-byte fields, in slot 3 and then slot 2. A false
    // flag equals the default and is not written, so readers get false either way.
    builder.AddBool(3, environment, false);
    builder.AddBool(2, unknownObject, false);
    return new Offset<Overlap>(builder.EndTable());
  }

  public static VectorOffset CreateObjectIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishOverlapBuffer(FlatBufferBuilder builder, Offset<Overlap> offset) { builder.Finish(offset.Value, "over"); }
}


}
