/*
 * Serializes three vectors, of bytes, floats and ints, into a root table tagged "occu". Each
 * vector is copied in one block with its helper before CreateOccupancyMap is called.
 * FinishOccupancyMapBuffer then writes the root offset and the identifier.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct OccupancyMap : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool OccupancyMapBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "occu"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public OccupancyMap __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<OccupancyMap> CreateOccupancyMap(FlatBufferBuilder builder,
      VectorOffset mapOffset = default(VectorOffset),
      VectorOffset positionsOffset = default(VectorOffset),
      VectorOffset shapeOffset = default(VectorOffset)) {
    builder.StartTable(3);
    builder.AddOffset(2, shapeOffset.Value, 0);
    builder.AddOffset(1, positionsOffset.Value, 0);
    builder.AddOffset(0, mapOffset.Value, 0);
    return new Offset<OccupancyMap>(builder.EndTable());
  }

  /// <summary>
  /// StartVector(1, n, 1) uses one-byte elements with one-byte alignment, so a 5-element byte array
  /// takes 5 data bytes after its 4-byte length prefix.
  /// </summary>
  public static VectorOffset CreateMapVectorBlock(FlatBufferBuilder builder, byte[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreatePositionsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// Ints use 4-byte elements and alignment, so data of length 3 gives 12 data bytes. The table
  /// does not relate this vector's length to the other two vectors.
  /// </summary>
  public static VectorOffset CreateShapeVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishOccupancyMapBuffer(FlatBufferBuilder builder, Offset<OccupancyMap> offset) { builder.Finish(offset.Value, "occu"); }
}


}
