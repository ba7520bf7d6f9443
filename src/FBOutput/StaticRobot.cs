/*
 * Serializes a robot as a root table tagged "srob". It holds an id and an index, a block-copied
 * int vector of joint indices, and vectors pointing to StaticRobotJoint and StaticRobotNonMoving
 * tables. Child tables and all three vectors must be finished before CreateStaticRobot opens,
 * fills and closes this table, and FinishStaticRobotBuffer comes last.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct StaticRobot : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool StaticRobotBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "srob"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public StaticRobot __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<StaticRobot> CreateStaticRobot(FlatBufferBuilder builder,
      int id = 0,
      int index = 0,
      VectorOffset jointIndicesOffset = default(VectorOffset),
      VectorOffset jointsOffset = default(VectorOffset),
      VectorOffset nonMovingOffset = default(VectorOffset)) {
    // Five slots give indices 0–4. Any VectorOffset left at its default is omitted, so a robot
    // with no non-moving parts can simply skip nonMovingOffset.
    builder.StartTable(5);
    builder.AddOffset(4, nonMovingOffset.Value, 0);
    builder.AddOffset(3, jointsOffset.Value, 0);
    builder.AddOffset(2, jointIndicesOffset.Value, 0);
    builder.AddInt(1, index, 0);
    builder.AddInt(0, id, 0);
    return new Offset<StaticRobot>(builder.EndTable());
  }

  public static VectorOffset CreateJointIndicesVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// Offsets are added from the end so that in the downward-growing buffer data[0] reads back at
  /// index 0. Each StaticRobotJoint must already be ended.
  /// </summary>
  public static VectorOffset CreateJointsVector(FlatBufferBuilder builder, Offset<StaticRobotJoint>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreateNonMovingVector(FlatBufferBuilder builder, Offset<StaticRobotNonMoving>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static void FinishStaticRobotBuffer(FlatBufferBuilder builder, Offset<StaticRobot> offset) { builder.Finish(offset.Value, "srob"); }
}


}
