/*
 * Builds a Bounds table from an int ids vector and a float boundPositions vector and finishes it
 * under the "boun" tag. Both vectors are copied as raw blocks before CreateBounds opens the table.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Bounds : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool BoundsBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "boun"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Bounds __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Bounds> CreateBounds(FlatBufferBuilder builder,
      VectorOffset idsOffset = default(VectorOffset),
      VectorOffset boundPositionsOffset = default(VectorOffset)) {
    builder.StartTable(2);
    builder.AddOffset(1, boundPositionsOffset.Value, 0);
    builder.AddOffset(0, idsOffset.Value, 0);
    return new Offset<Bounds>(builder.EndTable());
  }

  /// <summary>
  /// Block helpers copy the whole array at once with a 4-byte element size and alignment. An empty
  /// array still yields a zero-length vector, whereas a default offset leaves the field out.
  /// </summary>
  public static VectorOffset CreateIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateBoundPositionsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishBoundsBuffer(FlatBufferBuilder builder, Offset<Bounds> offset) { builder.Finish(offset.Value, "boun"); }
}


}
