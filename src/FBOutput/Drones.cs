/*
 * Builds a Drones table from four vectors and finishes it under the "dron" tag. The vectors are
 * int ids, bool motorOn and raycastHits, and float raycasts. Each vector is copied as a block
 * before CreateDrones, which stores the four offsets, and FinishDronesBuffer then writes the root
 * offset and tag.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Drones : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool DronesBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "dron"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Drones __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Drones> CreateDrones(FlatBufferBuilder builder,
      VectorOffset idsOffset = default(VectorOffset),
      VectorOffset motorOnOffset = default(VectorOffset),
      VectorOffset raycastHitsOffset = default(VectorOffset),
      VectorOffset raycastsOffset = default(VectorOffset)) {
    builder.StartTable(4);
    // Slots are added from 3 down to 0. Any field passed as a default VectorOffset is not written.
    builder.AddOffset(3, raycastsOffset.Value, 0);
    builder.AddOffset(2, raycastHitsOffset.Value, 0);
    builder.AddOffset(1, motorOnOffset.Value, 0);
    builder.AddOffset(0, idsOffset.Value, 0);
    return new Offset<Drones>(builder.EndTable());
  }

  public static VectorOffset CreateIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// Bool vectors use one byte per element with 1-byte alignment, so three flags take three bytes
  /// with no padding between them.
  /// </summary>
  public static VectorOffset CreateMotorOnVectorBlock(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateRaycastHitsVectorBlock(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateRaycastsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishDronesBuffer(FlatBufferBuilder builder, Offset<Drones> offset) { builder.Finish(offset.Value, "dron"); }
}


}
