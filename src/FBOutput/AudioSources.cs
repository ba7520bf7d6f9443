/*
 * Builds an AudioSources table with an objects vector and a samples vector, finished under the
 * "auds" tag. The builder cannot start a vector while a table is open, so both vectors are built
 * before StartAudioSources. AddObjects, AddSamples, EndAudioSources and FinishAudioSourcesBuffer
 * then follow in that order.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct AudioSources : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool AudioSourcesBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "auds"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public AudioSources __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartAudioSources(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddObjects(FlatBufferBuilder builder, VectorOffset objectsOffset) { builder.AddOffset(0, objectsOffset.Value, 0); }
  public static void AddSamples(FlatBufferBuilder builder, VectorOffset samplesOffset) { builder.AddOffset(1, samplesOffset.Value, 0); }
  /// <summary>
  /// Elements are 8 bytes with 4-byte alignment, the size of an AudioSource struct. The caller
  /// writes each element in reverse order and then calls the builder's EndVector.
  /// </summary>
  public static void StartObjectsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(8, numElems, 4); }
  public static VectorOffset CreateSamplesVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static Offset<AudioSources> EndAudioSources(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AudioSources>(o);
  }
  public static void FinishAudioSourcesBuffer(FlatBufferBuilder builder, Offset<AudioSources> offset) { builder.Finish(offset.Value, "auds"); }
}


}
