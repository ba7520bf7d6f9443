/*
 * Serializes a vector of ids and a flat vector of matrix values as a root table tagged "trma".
 * Each vector is block-copied and must exist before CreateTransformMatrices builds the two-slot
 * table. FinishTransformMatricesBuffer then writes the root offset and identifier.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct TransformMatrices : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool TransformMatricesBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "trma"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public TransformMatrices __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<TransformMatrices> CreateTransformMatrices(FlatBufferBuilder builder,
      VectorOffset idsOffset = default(VectorOffset),
      VectorOffset matricesOffset = default(VectorOffset)) {
    builder.StartTable(2);
    builder.AddOffset(1, matricesOffset.Value, 0);
    builder.AddOffset(0, idsOffset.Value, 0);
    return new Offset<TransformMatrices>(builder.EndTable());
  }

  public static VectorOffset CreateIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// The floats are stored exactly as given, 4 bytes each. How they group into matrices is left to
  /// the reader, since nothing here ties the array's length to the ids.
  /// </summary>
  public static VectorOffset CreateMatricesVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishTransformMatricesBuffer(FlatBufferBuilder builder, Offset<TransformMatrices> offset) { builder.Finish(offset.Value, "trma"); }
}


}
