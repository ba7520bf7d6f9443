/*
 * Builds a nine-slot table for one robot joint: name, drives, id, immovable and root flags, mass,
 * parent id, an inline segmentation color and a one-byte joint type. The name string and drives
 * vector must exist before StartStaticRobotJoint. The color struct must be written immediately
 * before AddSegmentationColor while the table is open.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct StaticRobotJoint : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public StaticRobotJoint __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartStaticRobotJoint(FlatBufferBuilder builder) { builder.StartTable(9); }
  public static void AddName(FlatBufferBuilder builder, StringOffset nameOffset) { builder.AddOffset(0, nameOffset.Value, 0); }
  public static void AddDrives(FlatBufferBuilder builder, VectorOffset drivesOffset) { builder.AddOffset(1, drivesOffset.Value, 0); }
  /// <summary>
  /// Call this before StartStaticRobotJoint, since the builder cannot build a vector while a table
  /// is open. Every JointDrive table in data must already be ended.
  /// </summary>
  public static VectorOffset CreateDrivesVector(FlatBufferBuilder builder, Offset<JointDrive>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static void AddId(FlatBufferBuilder builder, int id) { builder.AddInt(2, id, 0); }
  public static void AddImmovable(FlatBufferBuilder builder, bool immovable) { builder.AddBool(3, immovable, false); }
  public static void AddMass(FlatBufferBuilder builder, float mass) { builder.AddFloat(4, mass, 0.0f); }
  public static void AddRoot(FlatBufferBuilder builder, bool root) { builder.AddBool(5, root, false); }
  public static void AddParentId(FlatBufferBuilder builder, int parentId) { builder.AddInt(6, parentId, 0); }
  public static void AddSegmentationColor(FlatBufferBuilder builder, Offset<Color> segmentationColorOffset) { builder.AddStruct(7, segmentationColorOffset.Value, 0); }
  /// <summary>
  /// The enum is stored as one byte. A value of 0 matches the default, so it is omitted and reads
  /// back as 0.
  /// </summary>
  public static void AddJointType(FlatBufferBuilder builder, JointType jointType) { builder.AddByte(8, (byte)jointType, 0); }
  public static Offset<StaticRobotJoint> EndStaticRobotJoint(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<StaticRobotJoint>(o);
  }
}


}
