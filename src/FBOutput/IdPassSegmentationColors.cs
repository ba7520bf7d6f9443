/*
 * Writes an avatar id string and a byte vector into one table and finishes it as a root buffer.
 * Create the string and the vector, in either order. Then call CreateIdPassSegmentationColors,
 * then FinishIdPassSegmentationColorsBuffer.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct IdPassSegmentationColors : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool IdPassSegmentationColorsBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "ipsc"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public IdPassSegmentationColors __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<IdPassSegmentationColors> CreateIdPassSegmentationColors(FlatBufferBuilder builder,
      StringOffset avatarIdOffset = default(StringOffset),
      VectorOffset segmentationColorsOffset = default(VectorOffset)) {
    builder.StartTable(2);
    builder.AddOffset(1, segmentationColorsOffset.Value, 0);
    builder.AddOffset(0, avatarIdOffset.Value, 0);
    return new Offset<IdPassSegmentationColors>(builder.EndTable());
  }

  /// <summary>
  /// Copies the bytes in one block at element size 1: for 12 bytes, the vector body is 12 bytes
  /// with no padding between elements. A null array throws on data.Length before the builder is
  /// touched.
  /// </summary>
  public static VectorOffset CreateSegmentationColorsVectorBlock(FlatBufferBuilder builder, byte[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static void FinishIdPassSegmentationColorsBuffer(FlatBufferBuilder builder, Offset<IdPassSegmentationColors> offset) { builder.Finish(offset.Value, "ipsc"); }
}


}
