/*
 * Packs two vectors, int ids and float scales, into a root table tagged "scal". Create both
 * vectors with the block helpers, pass their offsets to CreateObjectScales, and then finish the
 * buffer.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct ObjectScales : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool ObjectScalesBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "scal"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public ObjectScales __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<ObjectScales> CreateObjectScales(FlatBufferBuilder builder,
      VectorOffset idsOffset = default(VectorOffset),
      VectorOffset scalesOffset = default(VectorOffset)) {
    // Slot 1 is added before slot 0, and either order gives the same fields because each value
    // goes to its numbered slot. The table does not check that the two arrays have equal lengths.
    builder.StartTable(2);
    builder.AddOffset(1, scalesOffset.Value, 0);
    builder.AddOffset(0, idsOffset.Value, 0);
    return new Offset<ObjectScales>(builder.EndTable());
  }

  public static VectorOffset CreateIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateScalesVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishObjectScalesBuffer(FlatBufferBuilder builder, Offset<ObjectScales> offset) { builder.Finish(offset.Value, "scal"); }
}


}
