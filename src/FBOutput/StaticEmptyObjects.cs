/*
 * Builds a root table with one vector of integer ids, tagged "semp". The ids vector is made first,
 * then the table, then FinishStaticEmptyObjectsBuffer.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct StaticEmptyObjects : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool StaticEmptyObjectsBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "semp"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public StaticEmptyObjects __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<StaticEmptyObjects> CreateStaticEmptyObjects(FlatBufferBuilder builder,
      VectorOffset idsOffset = default(VectorOffset)) {
    builder.StartTable(1);
    builder.AddOffset(0, idsOffset.Value, 0);
    return new Offset<StaticEmptyObjects>(builder.EndTable());
  }

  /// <summary>
  /// Copies the whole int array as one block rather than element by element. Each id takes 4 bytes
  /// at 4-byte alignment, so three ids fill 12 bytes after the length prefix.
  /// </summary>
  public static VectorOffset CreateIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishStaticEmptyObjectsBuffer(FlatBufferBuilder builder, Offset<StaticEmptyObjects> offset) { builder.Finish(offset.Value, "semp"); }
}


}
