/*
 * Builds a DynamicCompositeObjects table from four vectors and finishes it under the "dcom" tag.
 * The vectors are int hingeIds, float hinges, int lightIds and bool lights. All four are copied as
 * blocks before CreateDynamicCompositeObjects opens the table, because the builder cannot start a
 * vector inside an open table.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct DynamicCompositeObjects : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool DynamicCompositeObjectsBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "dcom"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public DynamicCompositeObjects __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<DynamicCompositeObjects> CreateDynamicCompositeObjects(FlatBufferBuilder builder,
      VectorOffset hingeIdsOffset = default(VectorOffset),
      VectorOffset hingesOffset = default(VectorOffset),
      VectorOffset lightIdsOffset = default(VectorOffset),
      VectorOffset lightsOffset = default(VectorOffset)) {
    builder.StartTable(4);
    // Offsets go in from slot 3 down to 0. A default VectorOffset of 0 leaves that field out.
    builder.AddOffset(3, lightsOffset.Value, 0);
    builder.AddOffset(2, lightIdsOffset.Value, 0);
    builder.AddOffset(1, hingesOffset.Value, 0);
    builder.AddOffset(0, hingeIdsOffset.Value, 0);
    return new Offset<DynamicCompositeObjects>(builder.EndTable());
  }

  public static VectorOffset CreateHingeIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// Floats use 4-byte elements and alignment, so a 10-float array becomes a 40-byte body after the
  /// 4-byte length.
  /// </summary>
  public static VectorOffset CreateHingesVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateLightIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// Bools are one byte each, with no alignment padding between them.
  /// </summary>
  public static VectorOffset CreateLightsVectorBlock(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static void FinishDynamicCompositeObjectsBuffer(FlatBufferBuilder builder, Offset<DynamicCompositeObjects> offset) { builder.Finish(offset.Value, "dcom"); }
}


}
