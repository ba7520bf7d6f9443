/*
 * Builds a root table tagged "scrp" from an int id, a string and a Vector3 struct. The string must
 * exist before StartScreenPosition, but the Vector3 is created inside the open table right before
 * AddPosition.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct ScreenPosition : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool ScreenPositionBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "scrp"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public ScreenPosition __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartScreenPosition(FlatBufferBuilder builder) { builder.StartTable(3); }
  public static void AddId(FlatBufferBuilder builder, int id) { builder.AddInt(0, id, 0); }
  public static void AddAvatarId(FlatBufferBuilder builder, StringOffset avatarIdOffset) { builder.AddOffset(1, avatarIdOffset.Value, 0); }
  /// <summary>
  /// The Vector3 must be written immediately before this call with nothing added in between, since
  /// the struct is stored inline in the table.
  /// </summary>
  public static void AddPosition(FlatBufferBuilder builder, Offset<Vector3> positionOffset) { builder.AddStruct(2, positionOffset.Value, 0); }
  public static Offset<ScreenPosition> EndScreenPosition(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<ScreenPosition>(o);
  }
  public static void FinishScreenPositionBuffer(FlatBufferBuilder builder, Offset<ScreenPosition> offset) { builder.Finish(offset.Value, "scrp"); }
}


}
