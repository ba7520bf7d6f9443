/*
 * Serializes a LeapMotion table of seven vectors: float vectors for positions, rotations, forwards
 * and angles, an int vector of collision ids, and two bool vectors. Each vector is made with its
 * block helper before CreateLeapMotion opens the table. FinishLeapMotionBuffer then writes the
 * root offset and the identifier that LeapMotionBufferHasIdentifier checks. Nothing here checks
 * that the vectors' lengths agree with each other.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct LeapMotion : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool LeapMotionBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "leap"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public LeapMotion __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<LeapMotion> CreateLeapMotion(FlatBufferBuilder builder,
      VectorOffset positionsOffset = default(VectorOffset),
      VectorOffset rotationsOffset = default(VectorOffset),
      VectorOffset forwardsOffset = default(VectorOffset),
      VectorOffset collisionsIdsOffset = default(VectorOffset),
      VectorOffset isCollisionsOffset = default(VectorOffset),
      VectorOffset anglesOffset = default(VectorOffset),
      VectorOffset buttonsOffset = default(VectorOffset)) {
    // All seven slots are 4-byte offsets, so the add order does not affect padding; slot 0 is
    // positions and slot 6 is buttons.
    builder.StartTable(7);
    builder.AddOffset(6, buttonsOffset.Value, 0);
    builder.AddOffset(5, anglesOffset.Value, 0);
    builder.AddOffset(4, isCollisionsOffset.Value, 0);
    builder.AddOffset(3, collisionsIdsOffset.Value, 0);
    builder.AddOffset(2, forwardsOffset.Value, 0);
    builder.AddOffset(1, rotationsOffset.Value, 0);
    builder.AddOffset(0, positionsOffset.Value, 0);
    return new Offset<LeapMotion>(builder.EndTable());
  }

  public static VectorOffset CreateAnglesVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// Bool vectors use element size 1 and alignment 1, so 10 entries take 10 bytes plus the length
  /// prefix.
  /// </summary>
  public static VectorOffset CreateButtonsVectorBlock(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateCollisionsIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateForwardsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateIsCollisionsVectorBlock(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// Copies the array in one block, in array order. A null array throws on data.Length before
  /// StartVector, leaving the builder untouched.
  /// </summary>
  public static VectorOffset CreatePositionsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateRotationsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishLeapMotionBuffer(FlatBufferBuilder builder, Offset<LeapMotion> offset) { builder.Finish(offset.Value, "leap"); }
}


}
