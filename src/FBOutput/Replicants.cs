/*
 * Serializes a body-part count and eight vectors into one root table tagged "repl". Callers build
 * each vector with its block helper, which copies the array in one step. They then pass the
 * offsets and the count to CreateReplicants and call FinishReplicantsBuffer. Nothing here relates
 * the vector lengths to numBodyParts or to each other.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Replicants : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool ReplicantsBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "repl"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Replicants __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Replicants> CreateReplicants(FlatBufferBuilder builder,
      int numBodyParts = 0,
      VectorOffset idsOffset = default(VectorOffset),
      VectorOffset positionsOffset = default(VectorOffset),
      VectorOffset rotationsOffset = default(VectorOffset),
      VectorOffset forwardsOffset = default(VectorOffset),
      VectorOffset heldOffset = default(VectorOffset),
      VectorOffset collisionIdsOffset = default(VectorOffset),
      VectorOffset isCollisionsOffset = default(VectorOffset),
      VectorOffset statusesOffset = default(VectorOffset)) {
    // There are nine slots: numBodyParts in slot 0 and the vectors in slots 1 to 8. All of them
    // are 4 bytes wide, so they are added from the last slot down. Any default offset, or a count
    // of 0, is omitted.
    builder.StartTable(9);
    builder.AddOffset(8, statusesOffset.Value, 0);
    builder.AddOffset(7, isCollisionsOffset.Value, 0);
    builder.AddOffset(6, collisionIdsOffset.Value, 0);
    builder.AddOffset(5, heldOffset.Value, 0);
    builder.AddOffset(4, forwardsOffset.Value, 0);
    builder.AddOffset(3, rotationsOffset.Value, 0);
    builder.AddOffset(2, positionsOffset.Value, 0);
    builder.AddOffset(1, idsOffset.Value, 0);
    builder.AddInt(0, numBodyParts, 0);
    return new Offset<Replicants>(builder.EndTable());
  }

  /// <summary>
  /// Int vectors use 4-byte elements, so ids of length 3 become a 4-byte length followed by 12 data
  /// bytes.
  /// </summary>
  public static VectorOffset CreateIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreatePositionsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateRotationsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateForwardsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateHeldVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateCollisionIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// The bool and byte vectors use 1-byte elements and alignment. A 10-element isCollisions array
  /// takes 10 data bytes, with each bool stored as one byte.
  /// </summary>
  public static VectorOffset CreateIsCollisionsVectorBlock(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateStatusesVectorBlock(FlatBufferBuilder builder, byte[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static void FinishReplicantsBuffer(FlatBufferBuilder builder, Offset<Replicants> offset) { builder.Finish(offset.Value, "repl"); }
}


}
