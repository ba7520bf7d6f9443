/*
 * Builds a Magnebot table with an id, two int vectors and a Vector3 struct, using the
 * Start/Add/End steps. Create both int vectors first. Then call StartMagnebot, the Add calls,
 * EndMagnebot and FinishMagnebotBuffer.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Magnebot : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool MagnebotBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "magn"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Magnebot __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartMagnebot(FlatBufferBuilder builder) { builder.StartTable(4); }
  public static void AddId(FlatBufferBuilder builder, int id) { builder.AddInt(0, id, 0); }
  public static void AddHeldLeft(FlatBufferBuilder builder, VectorOffset heldLeftOffset) { builder.AddOffset(1, heldLeftOffset.Value, 0); }
  public static void AddHeldRight(FlatBufferBuilder builder, VectorOffset heldRightOffset) { builder.AddOffset(2, heldRightOffset.Value, 0); }
  /// <summary>
  /// The Vector3 must be written on the builder right before this call, while the table is open.
  /// AddStruct throws if the struct is not at the builder's current offset, so another Add between
  /// the two calls triggers that error.
  /// </summary>
  public static void AddTop(FlatBufferBuilder builder, Offset<Vector3> topOffset) { builder.AddStruct(3, topOffset.Value, 0); }
  /// <summary>
  /// For 2 ints, StartVector reserves 2 × 4 = 8 bytes; an empty array still gives a present, empty
  /// vector.
  /// </summary>
  public static VectorOffset CreateHeldLeftVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateHeldRightVectorBlock(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static Offset<Magnebot> EndMagnebot(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<Magnebot>(o);
  }
  public static void FinishMagnebotBuffer(FlatBufferBuilder builder, Offset<Magnebot> offset) { builder.Finish(offset.Value, "magn"); }
}


}
