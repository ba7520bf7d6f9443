/*
 * Writes an Images table of an avatar id string and a byte vector and finishes it as a root
 * buffer.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Images : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool ImagesBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "imag"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Images __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Images> CreateImages(FlatBufferBuilder builder,
      StringOffset avatarIdOffset = default(StringOffset),
      VectorOffset imageOffset = default(VectorOffset)) {
    builder.StartTable(2);
    builder.AddOffset(1, imageOffset.Value, 0);
    builder.AddOffset(0, avatarIdOffset.Value, 0);
    return new Offset<Images>(builder.EndTable());
  }

  /// <summary>
  /// Copies the byte array in one block at element size 1: a 1,000-byte array takes 1,000 bytes
  /// plus its 4-byte length. An empty array gives a present, zero-length vector, unlike a default
  /// VectorOffset, which leaves the field absent.
  /// </summary>
  public static VectorOffset CreateImageVectorBlock(FlatBufferBuilder builder, byte[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static void FinishImagesBuffer(FlatBufferBuilder builder, Offset<Images> offset) { builder.Finish(offset.Value, "imag"); }
}


}
