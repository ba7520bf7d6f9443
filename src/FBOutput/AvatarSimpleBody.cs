/*
 * Builds an AvatarSimpleBody table and finishes it under the "avsb" tag. It has the same eight
 * fields as AvatarNonKinematic in the same slots, plus a visibleBody string in slot 8. Both
 * strings are created before StartAvatarSimpleBody, and each Vector3 or Quaternion struct is
 * created immediately before its Add call. EndAvatarSimpleBody returns the offset that
 * FinishAvatarSimpleBodyBuffer writes as the root.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct AvatarSimpleBody : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool AvatarSimpleBodyBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "avsb"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public AvatarSimpleBody __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartAvatarSimpleBody(FlatBufferBuilder builder) { builder.StartTable(9); }
  public static void AddId(FlatBufferBuilder builder, StringOffset idOffset) { builder.AddOffset(0, idOffset.Value, 0); }
  /// <summary>
  /// Structs are written inline, so create the Vector3 right before this call or the builder
  /// rejects it.
  /// </summary>
  public static void AddPosition(FlatBufferBuilder builder, Offset<Vector3> positionOffset) { builder.AddStruct(1, positionOffset.Value, 0); }
  public static void AddRotation(FlatBufferBuilder builder, Offset<Quaternion> rotationOffset) { builder.AddStruct(2, rotationOffset.Value, 0); }
  public static void AddForward(FlatBufferBuilder builder, Offset<Vector3> forwardOffset) { builder.AddStruct(3, forwardOffset.Value, 0); }
  public static void AddVelocity(FlatBufferBuilder builder, Offset<Vector3> velocityOffset) { builder.AddStruct(4, velocityOffset.Value, 0); }
  public static void AddAngularVelocity(FlatBufferBuilder builder, Offset<Vector3> angularVelocityOffset) { builder.AddStruct(5, angularVelocityOffset.Value, 0); }
  public static void AddMass(FlatBufferBuilder builder, float mass) { builder.AddFloat(6, mass, 0.0f); }
  public static void AddSleeping(FlatBufferBuilder builder, bool sleeping) { builder.AddBool(7, sleeping, false); }
  /// <summary>
  /// The string must be created before StartAvatarSimpleBody. A default offset of 0 omits the
  /// field.
  /// </summary>
  public static void AddVisibleBody(FlatBufferBuilder builder, StringOffset visibleBodyOffset) { builder.AddOffset(8, visibleBodyOffset.Value, 0); }
  public static Offset<AvatarSimpleBody> EndAvatarSimpleBody(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AvatarSimpleBody>(o);
  }
  public static void FinishAvatarSimpleBodyBuffer(FlatBufferBuilder builder, Offset<AvatarSimpleBody> offset) { builder.Finish(offset.Value, "avsb"); }
}


}
