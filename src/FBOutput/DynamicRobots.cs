/*
 * Builds a DynamicRobots table from four vectors and finishes it under the "drob" tag. The vectors
 * are bool immovable and sleeping, and float transforms and joints. The vectors are copied as
 * blocks first, then CreateDynamicRobots stores their offsets and FinishDynamicRobotsBuffer writes
 * the root offset and tag.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct DynamicRobots : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool DynamicRobotsBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "drob"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public DynamicRobots __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<DynamicRobots> CreateDynamicRobots(FlatBufferBuilder builder,
      VectorOffset immovableOffset = default(VectorOffset),
      VectorOffset transformsOffset = default(VectorOffset),
      VectorOffset jointsOffset = default(VectorOffset),
      VectorOffset sleepingOffset = default(VectorOffset)) {
    builder.StartTable(4);
    // Slot numbers fix where readers find each field: immovable 0, transforms 1, joints 2,
    // sleeping 3. This holds even though the block helpers are declared in a different order.
    builder.AddOffset(3, sleepingOffset.Value, 0);
    builder.AddOffset(2, jointsOffset.Value, 0);
    builder.AddOffset(1, transformsOffset.Value, 0);
    builder.AddOffset(0, immovableOffset.Value, 0);
    return new Offset<DynamicRobots>(builder.EndTable());
  }

  /// <summary>
  /// Bools take one byte each with 1-byte alignment, and the builder may pad before the next
  /// 4-byte-aligned item.
  /// </summary>
  public static VectorOffset CreateImmovableVectorBlock(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateJointsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateSleepingVectorBlock(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateTransformsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishDynamicRobotsBuffer(FlatBufferBuilder builder, Offset<DynamicRobots> offset) { builder.Finish(offset.Value, "drob"); }
}


}
