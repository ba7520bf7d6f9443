/*
 * Builds an AvatarNonKinematic table of eight fields and finishes it under the "avnk" tag. The
 * fields are an id string, five inline Vector3 or Quaternion structs, a mass and a sleeping flag.
 * The id string is created before StartAvatarNonKinematic. Each struct is created with its Create
 * method directly before the Add call that stores it, and EndAvatarNonKinematic closes the table
 * for FinishAvatarNonKinematicBuffer.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct AvatarNonKinematic : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool AvatarNonKinematicBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "avnk"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public AvatarNonKinematic __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartAvatarNonKinematic(FlatBufferBuilder builder) { builder.StartTable(8); }
  public static void AddId(FlatBufferBuilder builder, StringOffset idOffset) { builder.AddOffset(0, idOffset.Value, 0); }
  /// <summary>
  /// AddStruct requires the struct to have just been written at the builder's current offset. The
  /// builder throws if anything else was written in between.
  /// </summary>
  public static void AddPosition(FlatBufferBuilder builder, Offset<Vector3> positionOffset) { builder.AddStruct(1, positionOffset.Value, 0); }
  public static void AddRotation(FlatBufferBuilder builder, Offset<Quaternion> rotationOffset) { builder.AddStruct(2, rotationOffset.Value, 0); }
  public static void AddForward(FlatBufferBuilder builder, Offset<Vector3> forwardOffset) { builder.AddStruct(3, forwardOffset.Value, 0); }
  public static void AddVelocity(FlatBufferBuilder builder, Offset<Vector3> velocityOffset) { builder.AddStruct(4, velocityOffset.Value, 0); }
  public static void AddAngularVelocity(FlatBufferBuilder builder, Offset<Vector3> angularVelocityOffset) { builder.AddStruct(5, angularVelocityOffset.Value, 0); }
  /// <summary>
  /// A mass of 0.0 or a false sleeping flag equals the default and is left out of the table.
  /// </summary>
  public static void AddMass(FlatBufferBuilder builder, float mass) { builder.AddFloat(6, mass, 0.0f); }
  public static void AddSleeping(FlatBufferBuilder builder, bool sleeping) { builder.AddBool(7, sleeping, false); }
  public static Offset<AvatarNonKinematic> EndAvatarNonKinematic(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AvatarNonKinematic>(o);
  }
  public static void FinishAvatarNonKinematicBuffer(FlatBufferBuilder builder, Offset<AvatarNonKinematic> offset) { builder.Finish(offset.Value, "avnk"); }
}


}
