/*
 * Serializes an EulerAngles table into a FlatBuffers buffer. Callers first write the ids and
 * rotations vectors with the two block helpers, then pass those offsets to CreateEulerAngles.
 * FinishEulerAnglesBuffer then records the root offset and the four-character identifier. Readers
 * can test that identifier with EulerAnglesBufferHasIdentifier before wrapping the table through
 * __assign.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct EulerAngles : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  /// <summary>
  /// Compares the identifier bytes that Finish wrote after the root offset; returns true only on an
  /// exact match.
  /// </summary>
  public static bool EulerAnglesBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "eule"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  /// <summary>
  /// Points the accessor at table position _i in _bb and returns the struct, so one value can be
  /// reused to read several tables.
  /// </summary>
  public EulerAngles __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<EulerAngles> CreateEulerAngles(FlatBufferBuilder builder,
      VectorOffset idsOffset = default(VectorOffset),
      VectorOffset rotationsOffset = default(VectorOffset)) {
    // Both vectors must already exist, because the builder cannot start a vector while a table is
    // open. A default VectorOffset has Value 0, and AddOffset skips it, so that field is absent.
    builder.StartTable(2);
    builder.AddOffset(1, rotationsOffset.Value, 0);
    builder.AddOffset(0, idsOffset.Value, 0);
    return new Offset<EulerAngles>(builder.EndTable());
  }

  /// <summary>
  /// For 3 ids, StartVector reserves 3 × 4 = 12 bytes at 4-byte alignment, and the array is copied
  /// in one block, keeping its order.
  /// </summary>
  public static VectorOffset CreateIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateRotationsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishEulerAnglesBuffer(FlatBufferBuilder builder, Offset<EulerAngles> offset) { builder.Finish(offset.Value, "eule"); }
}


}
