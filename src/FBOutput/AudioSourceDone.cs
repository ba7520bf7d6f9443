/*
 * Builds a one-field AudioSourceDone table holding an id and finishes it as a buffer tagged
 * "audd".
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct AudioSourceDone : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool AudioSourceDoneBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "audd"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public AudioSourceDone __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<AudioSourceDone> CreateAudioSourceDone(FlatBufferBuilder builder,
      int id = 0) {
    builder.StartTable(1);
    // An id of 0 equals the default and is not written, so readers see 0 through the default
    // instead of a stored value.
    builder.AddInt(0, id, 0);
    return new Offset<AudioSourceDone>(builder.EndTable());
  }

  public static void FinishAudioSourceDoneBuffer(FlatBufferBuilder builder, Offset<AudioSourceDone> offset) { builder.Finish(offset.Value, "audd"); }
}


}
