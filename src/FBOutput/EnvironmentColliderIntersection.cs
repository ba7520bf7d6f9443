/*
 * Builds an EnvironmentColliderIntersection table of an object id, a Vector3 direction and a float
 * distance, finished under the "enci" tag. Calls run StartEnvironmentColliderIntersection, then
 * the Add methods, with the Vector3 created immediately before AddDirection, then End and Finish.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct EnvironmentColliderIntersection : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool EnvironmentColliderIntersectionBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "enci"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public EnvironmentColliderIntersection __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartEnvironmentColliderIntersection(FlatBufferBuilder builder) { builder.StartTable(3); }
  /// <summary>
  /// An id of 0 or a distance of 0.0 equals the default and is not stored, so readers get it back
  /// as the default.
  /// </summary>
  public static void AddObjectId(FlatBufferBuilder builder, int objectId) { builder.AddInt(0, objectId, 0); }
  public static void AddDirection(FlatBufferBuilder builder, Offset<Vector3> directionOffset) { builder.AddStruct(1, directionOffset.Value, 0); }
  public static void AddDistance(FlatBufferBuilder builder, float distance) { builder.AddFloat(2, distance, 0.0f); }
  public static Offset<EnvironmentColliderIntersection> EndEnvironmentColliderIntersection(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<EnvironmentColliderIntersection>(o);
  }
  public static void FinishEnvironmentColliderIntersectionBuffer(FlatBufferBuilder builder, Offset<EnvironmentColliderIntersection> offset) { builder.Finish(offset.Value, "enci"); }
}


}
