/*
 * Writes an IdPassGrayscale table pairing an avatar id string with one float, then finishes it as
 * a root buffer. The string must be created first, since a string cannot be written while a table
 * is open.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct IdPassGrayscale : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool IdPassGrayscaleBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "idgr"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public IdPassGrayscale __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<IdPassGrayscale> CreateIdPassGrayscale(FlatBufferBuilder builder,
      StringOffset avatarIdOffset = default(StringOffset),
      float grayscale = 0.0f) {
    builder.StartTable(2);
    // A grayscale of 0.0f equals the default and is left out of the buffer.
    builder.AddFloat(1, grayscale, 0.0f);
    builder.AddOffset(0, avatarIdOffset.Value, 0);
    return new Offset<IdPassGrayscale>(builder.EndTable());
  }

  public static void FinishIdPassGrayscaleBuffer(FlatBufferBuilder builder, Offset<IdPassGrayscale> offset) { builder.Finish(offset.Value, "idgr"); }
}


}
