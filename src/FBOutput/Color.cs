/*
 * Writes a 12-byte Color struct inline: three ints laid out r, g, b at offsets 0, 4 and 8.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Color : IFlatbufferObject
{
  private Struct __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Struct(_i, _bb); }
  public Color __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Color> CreateColor(FlatBufferBuilder builder, int r, int g, int b) {
    builder.Prep(4, 12);
    // The ints are put in reverse because the builder grows downward, which leaves r first in
    // memory.
    builder.PutInt(b);
    builder.PutInt(g);
    builder.PutInt(r);
    return new Offset<Color>(builder.Offset);
  }
}


}
