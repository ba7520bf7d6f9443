/*
 * Writes a fixed 8-byte AudioSource struct inline in a FlatBuffer: a 4-byte id followed by a
 * one-byte isPlaying flag and three padding bytes.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct AudioSource : IFlatbufferObject
{
  private Struct __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Struct(_i, _bb); }
  public AudioSource __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<AudioSource> CreateAudioSource(FlatBufferBuilder builder, int id, bool isPlaying) {
    builder.Prep(4, 8);
    // The builder writes back to front, so the padding goes in first and the id last.
    builder.Pad(3);
    builder.PutBool(isPlaying);
    builder.PutInt(id);
    return new Offset<AudioSource>(builder.Offset);
  }
}


}
