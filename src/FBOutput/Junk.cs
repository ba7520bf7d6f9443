/*
 * Wraps a single byte vector in a Junk table and finishes it as a root buffer. It uses the
 * Start/Add/End steps: CreateJunkDataVectorBlock, StartJunk, AddJunkData, EndJunk, then
 * FinishJunkBuffer.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Junk : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool JunkBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "junk"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Junk __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartJunk(FlatBufferBuilder builder) { builder.StartTable(1); }
  /// <summary>
  /// A default VectorOffset has Value 0, so the field is left out and a reader finds no vector at
  /// all, rather than an empty one.
  /// </summary>
  public static void AddJunkData(FlatBufferBuilder builder, VectorOffset junkDataOffset) { builder.AddOffset(0, junkDataOffset.Value, 0); }
  public static VectorOffset CreateJunkDataVectorBlock(FlatBufferBuilder builder, byte[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static Offset<Junk> EndJunk(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<Junk>(o);
  }
  public static void FinishJunkBuffer(FlatBufferBuilder builder, Offset<Junk> offset) { builder.Finish(offset.Value, "junk"); }
}


}
