/*
 * Builds a root table tagged "rayc" with two Vector3 structs, two ints and two bools. The calls
 * run in the order start, add, end and finish.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Raycast : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool RaycastBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "rayc"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Raycast __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartRaycast(FlatBufferBuilder builder) { builder.StartTable(6); }
  /// <summary>
  /// Each Vector3 must be created right before its own Add call while the table is open, since
  /// struct fields are stored inline. Creating both vectors first and then adding both would break
  /// that rule for the first one.
  /// </summary>
  public static void AddPoint(FlatBufferBuilder builder, Offset<Vector3> pointOffset) { builder.AddStruct(0, pointOffset.Value, 0); }
  public static void AddNormal(FlatBufferBuilder builder, Offset<Vector3> normalOffset) { builder.AddStruct(1, normalOffset.Value, 0); }
  /// <summary>
  /// false is the default for hit and hitObject and is skipped, as is a raycastId or objectId of 0.
  /// A reader therefore cannot tell an unset value from one written as the default.
  /// </summary>
  public static void AddHit(FlatBufferBuilder builder, bool hit) { builder.AddBool(2, hit, false); }
  public static void AddRaycastId(FlatBufferBuilder builder, int raycastId) { builder.AddInt(3, raycastId, 0); }
  public static void AddObjectId(FlatBufferBuilder builder, int objectId) { builder.AddInt(4, objectId, 0); }
  public static void AddHitObject(FlatBufferBuilder builder, bool hitObject) { builder.AddBool(5, hitObject, false); }
  public static Offset<Raycast> EndRaycast(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<Raycast>(o);
  }
  public static void FinishRaycastBuffer(FlatBufferBuilder builder, Offset<Raycast> offset) { builder.Finish(offset.Value, "rayc"); }
}


}
