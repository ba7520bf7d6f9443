/*
 * Builds a nested table of an int id and two float vectors, with no identifier. Callers copy
 * positions and velocities in with the block helpers, pass the offsets to CreateObiSolverData, and
 * give the result to ObiParticles.CreateSolversVector.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct ObiSolverData : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public ObiSolverData __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<ObiSolverData> CreateObiSolverData(FlatBufferBuilder builder,
      int id = 0,
      VectorOffset positionsOffset = default(VectorOffset),
      VectorOffset velocitiesOffset = default(VectorOffset)) {
    builder.StartTable(3);
    builder.AddOffset(2, velocitiesOffset.Value, 0);
    builder.AddOffset(1, positionsOffset.Value, 0);
    builder.AddInt(0, id, 0);
    return new Offset<ObiSolverData>(builder.EndTable());
  }

  /// <summary>
  /// Copies the whole float array in one block, so element order is kept without a reverse loop.
  /// Nothing checks that the positions and velocities arrays have matching lengths.
  /// </summary>
  public static VectorOffset CreatePositionsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateVelocitiesVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
}


}
