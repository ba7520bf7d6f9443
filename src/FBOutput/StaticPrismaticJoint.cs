/*
 * Builds a three-slot joint table with an inline axis struct, an id and a single float limit, via
 * a Start call, the Add calls and an End call in that order.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct StaticPrismaticJoint : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public StaticPrismaticJoint __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartStaticPrismaticJoint(FlatBufferBuilder builder) { builder.StartTable(3); }
  public static void AddAxis(FlatBufferBuilder builder, Offset<Vector3> axisOffset) { builder.AddStruct(0, axisOffset.Value, 0); }
  public static void AddId(FlatBufferBuilder builder, int id) { builder.AddInt(1, id, 0); }
  /// <summary>
  /// A limit of exactly 0.0f equals the default, is not stored, and reads back as 0.
  /// </summary>
  public static void AddLimit(FlatBufferBuilder builder, float limit) { builder.AddFloat(2, limit, 0.0f); }
  public static Offset<StaticPrismaticJoint> EndStaticPrismaticJoint(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<StaticPrismaticJoint>(o);
  }
}


}
