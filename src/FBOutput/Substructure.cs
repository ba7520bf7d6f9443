/*
 * Builds the root table tagged "subs", whose only field is a vector of SubObjectMaterials tables.
 * The children are ended first and collected into the vector, which is then stored between
 * StartSubstructure and EndSubstructure before the buffer is finished.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Substructure : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool SubstructureBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "subs"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Substructure __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartSubstructure(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddSubObjects(FlatBufferBuilder builder, VectorOffset subObjectsOffset) { builder.AddOffset(0, subObjectsOffset.Value, 0); }
  /// <summary>
  /// Iterating in reverse puts data[0] first once the buffer, written back to front, is read
  /// forward. An empty array still stores a zero-length vector.
  /// </summary>
  public static VectorOffset CreateSubObjectsVector(FlatBufferBuilder builder, Offset<SubObjectMaterials>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static void StartSubObjectsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<Substructure> EndSubstructure(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<Substructure>(o);
  }
  public static void FinishSubstructureBuffer(FlatBufferBuilder builder, Offset<Substructure> offset) { builder.Finish(offset.Value, "subs"); }
}


}
