/*
 * Writes a 24-byte ContactPoint struct inline as six floats: the normal's x, y, z followed by the
 * point's x, y, z. This matches the 24-byte element size Collision uses for contacts.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct ContactPoint : IFlatbufferObject
{
  private Struct __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Struct(_i, _bb); }
  public ContactPoint __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<ContactPoint> CreateContactPoint(FlatBufferBuilder builder, float normalX, float normalY, float normalZ, float pointX, float pointY, float pointZ) {
    builder.Prep(4, 24);
    // Writing in reverse puts normalX at offset 0 and pointZ at offset 20.
    builder.PutFloat(pointZ);
    builder.PutFloat(pointY);
    builder.PutFloat(pointX);
    builder.PutFloat(normalZ);
    builder.PutFloat(normalY);
    builder.PutFloat(normalX);
    return new Offset<ContactPoint>(builder.Offset);
  }
}


}
