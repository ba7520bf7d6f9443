/*
 * Serializes rigidbody data as three separate vectors, integer ids, float physics values and bool
 * kinematic flags, in a root table tagged "srig". Each array is block-copied into its own vector
 * before CreateStaticRigidbodies opens the table. Nothing here checks that the array lengths
 * agree.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct StaticRigidbodies : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool StaticRigidbodiesBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "srig"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public StaticRigidbodies __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<StaticRigidbodies> CreateStaticRigidbodies(FlatBufferBuilder builder,
      VectorOffset idsOffset = default(VectorOffset),
      VectorOffset physicsValuesOffset = default(VectorOffset),
      VectorOffset kinematicOffset = default(VectorOffset)) {
    // All three slots hold 4-byte vector offsets, so adding them as 2, 1, 0 changes only the
    // layout, not what a reader finds at each index.
    builder.StartTable(3);
    builder.AddOffset(2, kinematicOffset.Value, 0);
    builder.AddOffset(1, physicsValuesOffset.Value, 0);
    builder.AddOffset(0, idsOffset.Value, 0);
    return new Offset<StaticRigidbodies>(builder.EndTable());
  }

  public static VectorOffset CreateIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreatePhysicsValuesVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// Bools take one byte each with 1-byte alignment, so five flags fill 5 bytes after the 4-byte
  /// length, unlike the 4-byte elements of the int and float vectors.
  /// </summary>
  public static VectorOffset CreateKinematicVectorBlock(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static void FinishStaticRigidbodiesBuffer(FlatBufferBuilder builder, Offset<StaticRigidbodies> offset) { builder.Finish(offset.Value, "srig"); }
}


}
