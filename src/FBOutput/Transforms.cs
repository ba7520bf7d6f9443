/*
 * Serializes transform data as four flat vectors, ids, positions, rotations and forwards, in a
 * root table tagged "tran". Each vector is block-copied from an array before CreateTransforms
 * opens the table and stores the offsets in slots 0–3. FinishTransformsBuffer then writes the root
 * offset and identifier.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Transforms : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool TransformsBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "tran"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Transforms __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Transforms> CreateTransforms(FlatBufferBuilder builder,
      VectorOffset idsOffset = default(VectorOffset),
      VectorOffset positionsOffset = default(VectorOffset),
      VectorOffset rotationsOffset = default(VectorOffset),
      VectorOffset forwardsOffset = default(VectorOffset)) {
    // A VectorOffset left at its default has Value 0 and is omitted, so a reader finds that field
    // absent rather than an empty vector.
    builder.StartTable(4);
    builder.AddOffset(3, forwardsOffset.Value, 0);
    builder.AddOffset(2, rotationsOffset.Value, 0);
    builder.AddOffset(1, positionsOffset.Value, 0);
    builder.AddOffset(0, idsOffset.Value, 0);
    return new Offset<Transforms>(builder.EndTable());
  }

  public static VectorOffset CreateIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// Floats are copied in array order at 4 bytes each; for example, 6 values give a vector of
  /// length 6, and no grouping into triples is enforced here.
  /// </summary>
  public static VectorOffset CreatePositionsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateRotationsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateForwardsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishTransformsBuffer(FlatBufferBuilder builder, Offset<Transforms> offset) { builder.Finish(offset.Value, "tran"); }
}


}
