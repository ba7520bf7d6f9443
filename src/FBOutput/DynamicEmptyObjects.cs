/*
 * Builds a DynamicEmptyObjects table whose only field is a float positions vector, finished under
 * the "demp" tag. CreatePositionsVectorBlock must run before CreateDynamicEmptyObjects, and
 * FinishDynamicEmptyObjectsBuffer then writes the root.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct DynamicEmptyObjects : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool DynamicEmptyObjectsBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "demp"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public DynamicEmptyObjects __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<DynamicEmptyObjects> CreateDynamicEmptyObjects(FlatBufferBuilder builder,
      VectorOffset positionsOffset = default(VectorOffset)) {
    builder.StartTable(1);
    builder.AddOffset(0, positionsOffset.Value, 0);
    return new Offset<DynamicEmptyObjects>(builder.EndTable());
  }

  /// <summary>
  /// The whole array is copied in one block. An empty array gives a vector of length 0, which
  /// differs from leaving the field out.
  /// </summary>
  public static VectorOffset CreatePositionsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishDynamicEmptyObjectsBuffer(FlatBufferBuilder builder, Offset<DynamicEmptyObjects> offset) { builder.Finish(offset.Value, "demp"); }
}


}
