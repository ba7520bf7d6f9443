/*
 * Builds one FlexParticleData table from an id and two byte vectors. It has no Finish or
 * identifier helper; FlexParticles.CreateObjectsVector takes arrays of its offsets as children.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct FlexParticleData : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public FlexParticleData __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<FlexParticleData> CreateFlexParticleData(FlatBufferBuilder builder,
      int id = 0,
      VectorOffset particlesOffset = default(VectorOffset),
      VectorOffset velocitiesOffset = default(VectorOffset)) {
    builder.StartTable(3);
    builder.AddOffset(2, velocitiesOffset.Value, 0);
    builder.AddOffset(1, particlesOffset.Value, 0);
    // The int goes in after both 4-byte offsets, so no padding is needed between them. An id of 0
    // equals the default and is not stored.
    builder.AddInt(0, id, 0);
    return new Offset<FlexParticleData>(builder.EndTable());
  }

  public static VectorOffset CreateParticlesVectorBlock(FlatBufferBuilder builder, byte[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// Pushes bytes last to first because the builder grows downward, so data[0] ends at the vector's
  /// start. The result matches a block copy, one byte per call.
  /// </summary>
  public static VectorOffset CreateVelocitiesVector(FlatBufferBuilder builder, byte[] data) { builder.StartVector(1, data.Length, 1); for (int i = data.Length - 1; i >= 0; i--) builder.AddByte(data[i]); return builder.EndVector(); }
}


}
