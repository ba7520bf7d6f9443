/*
 * Writes four vectors into a root table tagged "rigi": int ids, two float vectors and a bool
 * vector. Each one is copied in one block before CreateRigidbodies opens the table, and
 * FinishRigidbodiesBuffer then makes that table the root.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Rigidbodies : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool RigidbodiesBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "rigi"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Rigidbodies __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Rigidbodies> CreateRigidbodies(FlatBufferBuilder builder,
      VectorOffset idsOffset = default(VectorOffset),
      VectorOffset velocitiesOffset = default(VectorOffset),
      VectorOffset angularVelocitiesOffset = default(VectorOffset),
      VectorOffset sleepingsOffset = default(VectorOffset)) {
    builder.StartTable(4);
    // The four offsets fill slots 3 down to 0. A default VectorOffset skips its slot, which is
    // different from passing an empty vector, since that writes a vector of length zero.
    builder.AddOffset(3, sleepingsOffset.Value, 0);
    builder.AddOffset(2, angularVelocitiesOffset.Value, 0);
    builder.AddOffset(1, velocitiesOffset.Value, 0);
    builder.AddOffset(0, idsOffset.Value, 0);
    return new Offset<Rigidbodies>(builder.EndTable());
  }

  public static VectorOffset CreateIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// The floats are copied as a flat block, so the table itself keeps no grouping of components per
  /// body.
  /// </summary>
  public static VectorOffset CreateVelocitiesVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateAngularVelocitiesVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// Bools take 1-byte elements here, so a sleepings array of length n takes n bytes, where the int
  /// and float vectors take 4n.
  /// </summary>
  public static VectorOffset CreateSleepingsVectorBlock(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static void FinishRigidbodiesBuffer(FlatBufferBuilder builder, Offset<Rigidbodies> offset) { builder.Finish(offset.Value, "rigi"); }
}


}
