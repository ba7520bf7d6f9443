/*
 * Writes a root table tagged "obci" with a Vector3 struct, a float and two ints, using separate
 * start, add and end calls. A caller runs StartObjectColliderIntersection, the Add methods,
 * EndObjectColliderIntersection and then FinishObjectColliderIntersectionBuffer.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct ObjectColliderIntersection : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool ObjectColliderIntersectionBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "obci"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public ObjectColliderIntersection __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartObjectColliderIntersection(FlatBufferBuilder builder) { builder.StartTable(4); }
  /// <summary>
  /// A struct field is stored inline, so the Vector3 must be written with its create call
  /// immediately before AddDirection while the table is open.
  /// </summary>
  public static void AddDirection(FlatBufferBuilder builder, Offset<Vector3> directionOffset) { builder.AddStruct(0, directionOffset.Value, 0); }
  /// <summary>
  /// A distance of exactly 0.0 equals the default, so it is not stored and reads back as that
  /// default.
  /// </summary>
  public static void AddDistance(FlatBufferBuilder builder, float distance) { builder.AddFloat(1, distance, 0.0f); }
  public static void AddObjectIdA(FlatBufferBuilder builder, int objectIdA) { builder.AddInt(2, objectIdA, 0); }
  public static void AddObjectIdB(FlatBufferBuilder builder, int objectIdB) { builder.AddInt(3, objectIdB, 0); }
  public static Offset<ObjectColliderIntersection> EndObjectColliderIntersection(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<ObjectColliderIntersection>(o);
  }
  public static void FinishObjectColliderIntersectionBuffer(FlatBufferBuilder builder, Offset<ObjectColliderIntersection> offset) { builder.Finish(offset.Value, "obci"); }
}


}
