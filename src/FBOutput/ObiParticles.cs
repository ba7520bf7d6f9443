/*
 * Assembles the root table, tagged "obip", whose two fields are vectors of offsets to
 * ObiSolverData and ObiActorData tables. The order is: build every solver and actor table, wrap
 * their offsets with CreateSolversVector and CreateActorsVector, pass both vectors to
 * CreateObiParticles, then call FinishObiParticlesBuffer.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct ObiParticles : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool ObiParticlesBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "obip"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public ObiParticles __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<ObiParticles> CreateObiParticles(FlatBufferBuilder builder,
      VectorOffset solversOffset = default(VectorOffset),
      VectorOffset actorsOffset = default(VectorOffset)) {
    builder.StartTable(2);
    builder.AddOffset(1, actorsOffset.Value, 0);
    builder.AddOffset(0, solversOffset.Value, 0);
    return new Offset<ObiParticles>(builder.EndTable());
  }

  /// <summary>
  /// Each element is a 4-byte offset to a table that is already built, and the reverse loop keeps
  /// data[0] as element 0. An empty array writes a present but empty vector, whereas a default
  /// offset drops the field.
  /// </summary>
  public static VectorOffset CreateSolversVector(FlatBufferBuilder builder, Offset<ObiSolverData>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreateActorsVector(FlatBufferBuilder builder, Offset<ObiActorData>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static void FinishObiParticlesBuffer(FlatBufferBuilder builder, Offset<ObiParticles> offset) { builder.Finish(offset.Value, "obip"); }
}


}
