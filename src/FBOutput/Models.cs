/*
 * Writes an int ids vector and two string vectors into a Models table and finishes it as a root
 * buffer. Every string is created first, then the vectors, then CreateModels. The code does not
 * check that the three lists have equal length.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Models : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool ModelsBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "modl"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Models __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Models> CreateModels(FlatBufferBuilder builder,
      VectorOffset idsOffset = default(VectorOffset),
      VectorOffset namesOffset = default(VectorOffset),
      VectorOffset urlsOffset = default(VectorOffset)) {
    builder.StartTable(3);
    builder.AddOffset(2, urlsOffset.Value, 0);
    builder.AddOffset(1, namesOffset.Value, 0);
    builder.AddOffset(0, idsOffset.Value, 0);
    return new Offset<Models>(builder.EndTable());
  }

  /// <summary>
  /// A single block copy keeps the ids in array order without a reverse loop.
  /// </summary>
  public static VectorOffset CreateIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// String offsets are pushed in reverse so data[0] reads back first: for [n0, n1, n2], the pushes
  /// are n2, n1, n0.
  /// </summary>
  public static VectorOffset CreateNamesVector(FlatBufferBuilder builder, StringOffset[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreateUrlsVector(FlatBufferBuilder builder, StringOffset[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static void FinishModelsBuffer(FlatBufferBuilder builder, Offset<Models> offset) { builder.Finish(offset.Value, "modl"); }
}


}
