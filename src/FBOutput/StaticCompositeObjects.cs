/*
 * Builds the root table holding one vector of composite-object tables and tags the finished buffer
 * with "scom". Callers end each StaticCompositeObject, pass the offsets to CreateObjectsVector,
 * create this table, and call FinishStaticCompositeObjectsBuffer last.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct StaticCompositeObjects : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  /// <summary>
  /// Compares the four identifier bytes stored after the root offset with the string that Finish
  /// writes below, so the two literals must stay identical.
  /// </summary>
  public static bool StaticCompositeObjectsBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "scom"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public StaticCompositeObjects __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<StaticCompositeObjects> CreateStaticCompositeObjects(FlatBufferBuilder builder,
      VectorOffset objectsOffset = default(VectorOffset)) {
    builder.StartTable(1);
    builder.AddOffset(0, objectsOffset.Value, 0);
    return new Offset<StaticCompositeObjects>(builder.EndTable());
  }

  public static VectorOffset CreateObjectsVector(FlatBufferBuilder builder, Offset<StaticCompositeObject>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static void FinishStaticCompositeObjectsBuffer(FlatBufferBuilder builder, Offset<StaticCompositeObjects> offset) { builder.Finish(offset.Value, "scom"); }
}


}
