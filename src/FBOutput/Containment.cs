/*
 * Builds a Containment table with an ids vector, a byte tag, an overlapIds vector and two flags,
 * finished under the "cont" tag. The two int vectors are copied as blocks before CreateContainment
 * opens the table.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Containment : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool ContainmentBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "cont"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Containment __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Containment> CreateContainment(FlatBufferBuilder builder,
      VectorOffset idsOffset = default(VectorOffset),
      byte tag = 0,
      VectorOffset overlapIdsOffset = default(VectorOffset),
      bool flag1 = false,
      bool flag2 = false) {
    builder.StartTable(5);
    // Fields go in by size, with the 4-byte offsets first and the one-byte bool and byte fields
    // last, which keeps padding in the table small. The slot numbers, not this order, decide where
    // readers look.
    builder.AddOffset(2, overlapIdsOffset.Value, 0);
    builder.AddOffset(0, idsOffset.Value, 0);
    builder.AddBool(4, flag2, false);
    builder.AddBool(3, flag1, false);
    builder.AddByte(1, tag, 0);
    return new Offset<Containment>(builder.EndTable());
  }

  public static VectorOffset CreateIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateOverlapIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishContainmentBuffer(FlatBufferBuilder builder, Offset<Containment> offset) { builder.Finish(offset.Value, "cont"); }
}


}
