/*
 * Builds a hinge table one field at a time. StartStaticHinge opens five slots, the Add methods
 * store the axis, id, limit flag and min/max limits, and EndStaticHinge closes the table and
 * returns its offset.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct StaticHinge : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public StaticHinge __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartStaticHinge(FlatBufferBuilder builder) { builder.StartTable(5); }
  /// <summary>
  /// The axis is an inline struct, so CreateVector3 must run immediately before this call while the
  /// table is open; the builder rejects a struct offset that is not its current position.
  /// </summary>
  public static void AddAxis(FlatBufferBuilder builder, Offset<Vector3> axisOffset) { builder.AddStruct(0, axisOffset.Value, 0); }
  public static void AddId(FlatBufferBuilder builder, int id) { builder.AddInt(1, id, 0); }
  public static void AddHasLimits(FlatBufferBuilder builder, bool hasLimits) { builder.AddBool(2, hasLimits, false); }
  public static void AddMinLimit(FlatBufferBuilder builder, float minLimit) { builder.AddFloat(3, minLimit, 0.0f); }
  public static void AddMaxLimit(FlatBufferBuilder builder, float maxLimit) { builder.AddFloat(4, maxLimit, 0.0f); }
  public static Offset<StaticHinge> EndStaticHinge(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<StaticHinge>(o);
  }
}


}
