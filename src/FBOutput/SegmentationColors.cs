/*
 * Builds a root table tagged "segm" from two int vectors and two vectors of string offsets. Every
 * string is created first, then the names and categories offset vectors, then the two int vectors
 * by block copy. Only after that are CreateSegmentationColors and FinishSegmentationColorsBuffer
 * called.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct SegmentationColors : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool SegmentationColorsBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "segm"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public SegmentationColors __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<SegmentationColors> CreateSegmentationColors(FlatBufferBuilder builder,
      VectorOffset idsOffset = default(VectorOffset),
      VectorOffset namesOffset = default(VectorOffset),
      VectorOffset categoriesOffset = default(VectorOffset),
      VectorOffset colorsOffset = default(VectorOffset)) {
    builder.StartTable(4);
    // All four slots hold 4-byte offsets and are added from slot 3 down to slot 0. The table does
    // not check that the vectors share a length.
    builder.AddOffset(3, colorsOffset.Value, 0);
    builder.AddOffset(2, categoriesOffset.Value, 0);
    builder.AddOffset(1, namesOffset.Value, 0);
    builder.AddOffset(0, idsOffset.Value, 0);
    return new Offset<SegmentationColors>(builder.EndTable());
  }

  public static VectorOffset CreateIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// Each element is an offset to a string already in the buffer, and looping from the last index
  /// keeps data[0] first. For a two-element array, data[1] is added before data[0].
  /// </summary>
  public static VectorOffset CreateNamesVector(FlatBufferBuilder builder, StringOffset[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreateCategoriesVector(FlatBufferBuilder builder, StringOffset[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  /// <summary>
  /// Like the ids helper, this copies the ints in one block instead of looping, so order is kept
  /// without reversal.
  /// </summary>
  public static VectorOffset CreateColorsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishSegmentationColorsBuffer(FlatBufferBuilder builder, Offset<SegmentationColors> offset) { builder.Finish(offset.Value, "segm"); }
}


}
