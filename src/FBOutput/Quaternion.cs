/*
 * Writes a 16-byte fixed struct of four floats inline into the builder, for use inside an open
 * table or vector.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Quaternion : IFlatbufferObject
{
  private Struct __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Struct(_i, _bb); }
  public Quaternion __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Quaternion> CreateQuaternion(FlatBufferBuilder builder, float X, float Y, float Z, float W) {
    // Prep aligns to 4 and reserves 16 bytes. Because writes go toward lower addresses, putting W
    // first leaves the memory order X, Y, Z, W.
    builder.Prep(4, 16);
    builder.PutFloat(W);
    builder.PutFloat(Z);
    builder.PutFloat(Y);
    builder.PutFloat(X);
    return new Offset<Quaternion>(builder.Offset);
  }
}


}
