/*
 * Builds a JointVelocities table step by step. Create the velocity and angular velocity vectors
 * first. Then call StartJointVelocities, the Add calls in any order, and EndJointVelocities. The
 * table has four slots and no Finish or identifier helper.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct JointVelocities : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public JointVelocities __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// Opens a table with four slots; no vector or string may be started until EndJointVelocities
  /// closes it.
  /// </summary>
  public static void StartJointVelocities(FlatBufferBuilder builder) { builder.StartTable(4); }
  public static void AddId(FlatBufferBuilder builder, int id) { builder.AddInt(0, id, 0); }
  /// <summary>
  /// A sleeping value of false matches the default and is not written.
  /// </summary>
  public static void AddSleeping(FlatBufferBuilder builder, bool sleeping) { builder.AddBool(1, sleeping, false); }
  public static void AddVelocity(FlatBufferBuilder builder, VectorOffset velocityOffset) { builder.AddOffset(2, velocityOffset.Value, 0); }
  public static void AddAngularVelocity(FlatBufferBuilder builder, VectorOffset angularVelocityOffset) { builder.AddOffset(3, angularVelocityOffset.Value, 0); }
  public static VectorOffset CreateAngularVelocityVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// For 6 floats, StartVector reserves 6 × 4 = 24 bytes at 4-byte alignment and copies the array
  /// in order.
  /// </summary>
  public static VectorOffset CreateVelocityVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static Offset<JointVelocities> EndJointVelocities(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<JointVelocities>(o);
  }
}


}
