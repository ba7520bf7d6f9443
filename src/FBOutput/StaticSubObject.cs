/*
 * Writes a one-field table holding an integer id in a single call. An id of 0 is not stored, so
 * that table has no fields and reads back id 0.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct StaticSubObject : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public StaticSubObject __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<StaticSubObject> CreateStaticSubObject(FlatBufferBuilder builder,
      int id = 0) {
    builder.StartTable(1);
    builder.AddInt(0, id, 0);
    return new Offset<StaticSubObject>(builder.EndTable());
  }
}


}
