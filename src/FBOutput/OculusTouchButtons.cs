/*
 * Stores two ints and two float vectors in a root table tagged "octb". The float vectors are built
 * one element at a time with CreateLeftAxisVector and CreateRightAxisVector. Their offsets then go
 * to CreateOculusTouchButtons, and FinishOculusTouchButtonsBuffer writes the root.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct OculusTouchButtons : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool OculusTouchButtonsBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "octb"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public OculusTouchButtons __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<OculusTouchButtons> CreateOculusTouchButtons(FlatBufferBuilder builder,
      int left = 0,
      int right = 0,
      VectorOffset leftAxisOffset = default(VectorOffset),
      VectorOffset rightAxisOffset = default(VectorOffset)) {
    builder.StartTable(4);
    // Offsets and ints are both 4 bytes wide, so this add order has no alignment effect. A value
    // of 0 for left or right is the default and is omitted.
    builder.AddOffset(3, rightAxisOffset.Value, 0);
    builder.AddOffset(2, leftAxisOffset.Value, 0);
    builder.AddInt(1, right, 0);
    builder.AddInt(0, left, 0);
    return new Offset<OculusTouchButtons>(builder.EndTable());
  }

  /// <summary>
  /// Adding floats from the last index down leaves data[0] first, which is the same layout a
  /// one-block copy would give. For data {0.5, -1}, the builder pushes -1 and then 0.5.
  /// </summary>
  public static VectorOffset CreateLeftAxisVector(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddFloat(data[i]); return builder.EndVector(); }
  public static VectorOffset CreateRightAxisVector(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddFloat(data[i]); return builder.EndVector(); }
  public static void FinishOculusTouchButtonsBuffer(FlatBufferBuilder builder, Offset<OculusTouchButtons> offset) { builder.Finish(offset.Value, "octb"); }
}


}
