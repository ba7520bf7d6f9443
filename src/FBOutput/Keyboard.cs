/*
 * Writes three string lists into a Keyboard table and finishes it as a root buffer. Each string is
 * created on the builder first, and its offsets go through the matching Create…Vector. Only then
 * is CreateKeyboard called, since strings, vectors and tables cannot overlap while being built.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Keyboard : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool KeyboardBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "keyb"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Keyboard __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Keyboard> CreateKeyboard(FlatBufferBuilder builder,
      VectorOffset pressedOffset = default(VectorOffset),
      VectorOffset heldOffset = default(VectorOffset),
      VectorOffset releasedOffset = default(VectorOffset)) {
    builder.StartTable(3);
    // Slots are 0 pressed, 1 held and 2 released. The Add calls run in reverse, but each value
    // lands in its own slot.
    builder.AddOffset(2, releasedOffset.Value, 0);
    builder.AddOffset(1, heldOffset.Value, 0);
    builder.AddOffset(0, pressedOffset.Value, 0);
    return new Offset<Keyboard>(builder.EndTable());
  }

  /// <summary>
  /// Pushes string offsets last to first so data[0] reads back first: for ["a", "b"], it adds b,
  /// then a. The same StringOffset may be reused in more than one list.
  /// </summary>
  public static VectorOffset CreateHeldVector(FlatBufferBuilder builder, StringOffset[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreatePressedVector(FlatBufferBuilder builder, StringOffset[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreateReleasedVector(FlatBufferBuilder builder, StringOffset[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static void FinishKeyboardBuffer(FlatBufferBuilder builder, Offset<Keyboard> offset) { builder.Finish(offset.Value, "keyb"); }
}


}
