/*
 * Serializes a Fove table with six vectors, a gaze depth float and a calibrated flag. Create each
 * vector with its block helper first, then pass the offsets to CreateFove. FinishFoveBuffer then
 * writes the root offset with the identifier that FoveBufferHasIdentifier checks.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Fove : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool FoveBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "fove"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Fove __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Fove> CreateFove(FlatBufferBuilder builder,
      VectorOffset eyeDirectionsOffset = default(VectorOffset),
      VectorOffset eyeStatesOffset = default(VectorOffset),
      VectorOffset hitsOffset = default(VectorOffset),
      VectorOffset objectHitsOffset = default(VectorOffset),
      VectorOffset objectIdsOffset = default(VectorOffset),
      VectorOffset hitPositionsOffset = default(VectorOffset),
      float gazeDepth = 0.0f,
      bool calibrated = false) {
    // Slot numbers are the vtable indices that readers use to look up fields. The order of the Add
    // calls below changes only byte placement, not which slot a value lands in.
    builder.StartTable(8);
    // The 4-byte fields (the float and six offsets) go in before the 1-byte bool in slot 7, so no
    // padding sits between the 4-byte values.
    builder.AddFloat(6, gazeDepth, 0.0f);
    builder.AddOffset(5, hitPositionsOffset.Value, 0);
    builder.AddOffset(4, objectIdsOffset.Value, 0);
    builder.AddOffset(3, objectHitsOffset.Value, 0);
    builder.AddOffset(2, hitsOffset.Value, 0);
    builder.AddOffset(1, eyeStatesOffset.Value, 0);
    builder.AddOffset(0, eyeDirectionsOffset.Value, 0);
    // false equals the default and is not stored; readers get false for an absent slot either way.
    builder.AddBool(7, calibrated, false);
    return new Offset<Fove>(builder.EndTable());
  }

  public static VectorOffset CreateEyeDirectionsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// Byte vectors use element size 1 and alignment 1: 5 entries take 5 bytes plus the 4-byte length
  /// prefix.
  /// </summary>
  public static VectorOffset CreateEyeStatesVectorBlock(FlatBufferBuilder builder, byte[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateHitPositionsVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  /// <summary>
  /// An empty array still produces a present, zero-length vector; only a default VectorOffset
  /// leaves the field absent.
  /// </summary>
  public static VectorOffset CreateHitsVectorBlock(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateObjectHitsVectorBlock(FlatBufferBuilder builder, bool[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateObjectIdsVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishFoveBuffer(FlatBufferBuilder builder, Offset<Fove> offset) { builder.Finish(offset.Value, "fove"); }
}


}
