/*
 * Writes a FieldOfView table holding an avatar id string and two floats, then finishes it as a
 * root buffer with its own identifier. The avatar id string must be created on the builder before
 * CreateFieldOfView opens the table.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct FieldOfView : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool FieldOfViewBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "fofv"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public FieldOfView __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<FieldOfView> CreateFieldOfView(FlatBufferBuilder builder,
      StringOffset avatarIdOffset = default(StringOffset),
      float fov = 0.0f,
      float horizontalFov = 0.0f) {
    builder.StartTable(3);
    // AddFloat omits a value equal to its default, so a value of exactly 0.0f is not stored and
    // reads back as the default 0.0f.
    builder.AddFloat(2, horizontalFov, 0.0f);
    builder.AddFloat(1, fov, 0.0f);
    builder.AddOffset(0, avatarIdOffset.Value, 0);
    return new Offset<FieldOfView>(builder.EndTable());
  }

  public static void FinishFieldOfViewBuffer(FlatBufferBuilder builder, Offset<FieldOfView> offset) { builder.Finish(offset.Value, "fofv"); }
}


}
