/*
 * Builds a root table tagged "rojv" that holds an id and a vector of offsets to JointVelocities
 * tables. The joint tables and their vector are written first, either with CreateJointsVector or
 * with StartJointsVector and manual adds. StartRobotJointVelocities, AddId, AddJoints,
 * EndRobotJointVelocities and FinishRobotJointVelocitiesBuffer follow.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct RobotJointVelocities : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool RobotJointVelocitiesBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "rojv"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public RobotJointVelocities __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartRobotJointVelocities(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddId(FlatBufferBuilder builder, int id) { builder.AddInt(0, id, 0); }
  public static void AddJoints(FlatBufferBuilder builder, VectorOffset jointsOffset) { builder.AddOffset(1, jointsOffset.Value, 0); }
  public static VectorOffset CreateJointsVector(FlatBufferBuilder builder, Offset<JointVelocities>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  /// <summary>
  /// For manual building, the caller then adds the offsets in reverse order and closes with
  /// builder.EndVector(). The count given here is the one the vector's length prefix records.
  /// </summary>
  public static void StartJointsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<RobotJointVelocities> EndRobotJointVelocities(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<RobotJointVelocities>(o);
  }
  public static void FinishRobotJointVelocitiesBuffer(FlatBufferBuilder builder, Offset<RobotJointVelocities> offset) { builder.Finish(offset.Value, "rojv"); }
}


}
