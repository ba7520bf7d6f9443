/*
 * Builds an ImageSensors table step by step rather than in one call, because two of its fields are
 * structs that must be written inline while the table is open. The order is: create the avatar id
 * string, StartImageSensors, the Add calls, EndImageSensors, then FinishImageSensorsBuffer.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct ImageSensors : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool ImageSensorsBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "imse"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public ImageSensors __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartImageSensors(FlatBufferBuilder builder) { builder.StartTable(3); }
  public static void AddAvatarId(FlatBufferBuilder builder, StringOffset avatarIdOffset) { builder.AddOffset(0, avatarIdOffset.Value, 0); }
  /// <summary>
  /// The struct must be written on the builder immediately before this call. AddStruct checks that
  /// its offset is the builder's current position and throws otherwise. An offset of 0 skips the
  /// field.
  /// </summary>
  public static void AddRotation(FlatBufferBuilder builder, Offset<Quaternion> rotationOffset) { builder.AddStruct(1, rotationOffset.Value, 0); }
  public static void AddForward(FlatBufferBuilder builder, Offset<Vector3> forwardOffset) { builder.AddStruct(2, forwardOffset.Value, 0); }
  public static Offset<ImageSensors> EndImageSensors(FlatBufferBuilder builder) {
    // EndTable writes the vtable for slots 0 to 2, leaving out any slot never added.
    int o = builder.EndTable();
    return new Offset<ImageSensors>(o);
  }
  public static void FinishImageSensorsBuffer(FlatBufferBuilder builder, Offset<ImageSensors> offset) { builder.Finish(offset.Value, "imse"); }
}


}
