/*
 * Serializes an int vector of ids and a float vector of volumes in a root table tagged "volu".
 * Both vectors are block-copied first, CreateVolumes stores them in slots 0 and 1, and
 * FinishVolumesBuffer writes the root offset and identifier.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Volumes : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool VolumesBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "volu"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Volumes __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Volumes> CreateVolumes(FlatBufferBuilder builder,
      VectorOffset idsOffset = default(VectorOffset),
      VectorOffset volumeOffset = default(VectorOffset)) {
    builder.StartTable(2);
    builder.AddOffset(1, volumeOffset.Value, 0);
    builder.AddOffset(0, idsOffset.Value, 0);
    return new Offset<Volumes>(builder.EndTable());
  }

  public static VectorOffset CreateIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// Each float is copied as 4 bytes in array order, and nothing here checks that the volume count
  /// matches the id count.
  /// </summary>
  public static VectorOffset CreateVolumeVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishVolumesBuffer(FlatBufferBuilder builder, Offset<Volumes> offset) { builder.Finish(offset.Value, "volu"); }
}


}
