/*
 * Serializes an AlbedoColors table into a FlatBuffer tagged with the "albc" identifier. A writer
 * first builds the ids and colors vectors with the block helpers and passes their offsets to
 * CreateAlbedoColors. It then calls FinishAlbedoColorsBuffer, and readers can test the tag with
 * AlbedoColorsBufferHasIdentifier.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct AlbedoColors : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool AlbedoColorsBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "albc"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public AlbedoColors __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<AlbedoColors> CreateAlbedoColors(FlatBufferBuilder builder,
      VectorOffset idsOffset = default(VectorOffset),
      VectorOffset colorsOffset = default(VectorOffset)) {
    builder.StartTable(2);
    // A default VectorOffset has Value 0, which equals the default here, so that field is not
    // written at all.
    builder.AddOffset(1, colorsOffset.Value, 0);
    builder.AddOffset(0, idsOffset.Value, 0);
    return new Offset<AlbedoColors>(builder.EndTable());
  }

  public static VectorOffset CreateIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateColorsVectorBlock(FlatBufferBuilder builder, byte[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static void FinishAlbedoColorsBuffer(FlatBufferBuilder builder, Offset<AlbedoColors> offset) { builder.Finish(offset.Value, "albc"); }
}


}
