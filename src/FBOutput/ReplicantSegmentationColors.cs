/*
 * Puts two int vectors into a root table tagged "rseg". Both are copied with the block helpers and
 * passed to CreateReplicantSegmentationColors, and the result is finished as the buffer root.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct ReplicantSegmentationColors : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool ReplicantSegmentationColorsBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "rseg"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public ReplicantSegmentationColors __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<ReplicantSegmentationColors> CreateReplicantSegmentationColors(FlatBufferBuilder builder,
      VectorOffset idsOffset = default(VectorOffset),
      VectorOffset colorsOffset = default(VectorOffset)) {
    builder.StartTable(2);
    // Passing a default VectorOffset, whose value is 0, for either argument omits that field
    // rather than writing an empty vector.
    builder.AddOffset(1, colorsOffset.Value, 0);
    builder.AddOffset(0, idsOffset.Value, 0);
    return new Offset<ReplicantSegmentationColors>(builder.EndTable());
  }

  /// <summary>
  /// builder.Add copies the int array as one block and keeps index order. A null array throws on
  /// data.Length before anything is written, while an empty array gives a present vector of length
  /// zero.
  /// </summary>
  public static VectorOffset CreateIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateColorsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishReplicantSegmentationColorsBuffer(FlatBufferBuilder builder, Offset<ReplicantSegmentationColors> offset) { builder.Finish(offset.Value, "rseg"); }
}


}
