/*
 * Writes a table with three integer ids, for a body and two hands, plus a humanHands flag,
 * finished as a root buffer tagged "soct".
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct StaticOculusTouch : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool StaticOculusTouchBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "soct"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public StaticOculusTouch __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<StaticOculusTouch> CreateStaticOculusTouch(FlatBufferBuilder builder,
      int bodyId = 0,
      int leftHandId = 0,
      int rightHandId = 0,
      bool humanHands = false) {
    // The three 4-byte ints are added before the one-byte bool. The field index passed to each
    // call, not the call order, decides which slot a reader finds the value in.
    builder.StartTable(4);
    builder.AddInt(2, rightHandId, 0);
    builder.AddInt(1, leftHandId, 0);
    builder.AddInt(0, bodyId, 0);
    builder.AddBool(3, humanHands, false);
    return new Offset<StaticOculusTouch>(builder.EndTable());
  }

  public static void FinishStaticOculusTouchBuffer(FlatBufferBuilder builder, Offset<StaticOculusTouch> offset) { builder.Finish(offset.Value, "soct"); }
}


}
