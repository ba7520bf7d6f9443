/*
 * Writes a fixed-layout 40-byte struct holding a position, a rotation and a forward direction into
 * a FlatBuffers builder. It also reads such a struct in place through the Struct accessor that
 * __init sets.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct SimpleTransform : IFlatbufferObject
{
  private Struct __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Struct(_i, _bb); }
  public SimpleTransform __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<SimpleTransform> CreateSimpleTransform(FlatBufferBuilder builder, float position_X, float position_Y, float position_Z, float rotation_X, float rotation_Y, float rotation_Z, float rotation_W, float forward_X, float forward_Y, float forward_Z) {
    // The builder fills its buffer from the end, so fields are put in reverse order. Position X..Z
    // ends up at bytes 0–11, rotation X..W at 12–27 and forward at 28–39, inside one
    // 4-byte-aligned 40-byte block.
    builder.Prep(4, 40);
    builder.Prep(4, 12);
    builder.PutFloat(forward_Z);
    builder.PutFloat(forward_Y);
    builder.PutFloat(forward_X);
    builder.Prep(4, 16);
    builder.PutFloat(rotation_W);
    builder.PutFloat(rotation_Z);
    builder.PutFloat(rotation_Y);
    builder.PutFloat(rotation_X);
    builder.Prep(4, 12);
    builder.PutFloat(position_Z);
    builder.PutFloat(position_Y);
    builder.PutFloat(position_X);
    return new Offset<SimpleTransform>(builder.Offset);
  }
}


}
