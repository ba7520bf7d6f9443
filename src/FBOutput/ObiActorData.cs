/*
 * Writes one nested table of three ints and an int vector. It has no identifier or finish helper,
 * so its offset is only useful inside another table; ObiParticles.CreateActorsVector takes an
 * array of these offsets.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct ObiActorData : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public ObiActorData __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<ObiActorData> CreateObiActorData(FlatBufferBuilder builder,
      int objectId = 0,
      int solverId = 0,
      int activeParticleCount = 0,
      VectorOffset solverIndicesOffset = default(VectorOffset)) {
    builder.StartTable(4);
    builder.AddOffset(3, solverIndicesOffset.Value, 0);
    builder.AddInt(2, activeParticleCount, 0);
    builder.AddInt(1, solverId, 0);
    builder.AddInt(0, objectId, 0);
    return new Offset<ObiActorData>(builder.EndTable());
  }

  /// <summary>
  /// Ints are pushed from last to first because the builder writes toward lower addresses, so
  /// data[0] ends up first. This must run before CreateObiActorData opens its table.
  /// </summary>
  public static VectorOffset CreateSolverIndicesVector(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddInt(data[i]); return builder.EndVector(); }
}


}
