/*
 * Builds a root table tagged "occl" from a string offset, an int vector and a float vector. The
 * string and both vectors must be written before CreateOcclusion opens its table, because the
 * builder refuses nested construction. FinishOcclusionBuffer then adds the root offset and the
 * identifier.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Occlusion : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool OcclusionBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "occl"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Occlusion __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Occlusion> CreateOcclusion(FlatBufferBuilder builder,
      StringOffset avatarIdOffset = default(StringOffset),
      VectorOffset idsOffset = default(VectorOffset),
      VectorOffset occlusionOffset = default(VectorOffset)) {
    builder.StartTable(3);
    builder.AddOffset(2, occlusionOffset.Value, 0);
    builder.AddOffset(1, idsOffset.Value, 0);
    // A default StringOffset has the value 0, which equals the default here, so leaving out
    // avatarIdOffset omits the string field entirely.
    builder.AddOffset(0, avatarIdOffset.Value, 0);
    return new Offset<Occlusion>(builder.EndTable());
  }

  public static VectorOffset CreateIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateOcclusionVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishOcclusionBuffer(FlatBufferBuilder builder, Offset<Occlusion> offset) { builder.Finish(offset.Value, "occl"); }
}


}
