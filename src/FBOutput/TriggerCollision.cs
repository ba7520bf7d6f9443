/*
 * Writes a table with collidee, collider and trigger ids plus a one-byte collision state, finished
 * as a root buffer tagged "trco".
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct TriggerCollision : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool TriggerCollisionBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "trco"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public TriggerCollision __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<TriggerCollision> CreateTriggerCollision(FlatBufferBuilder builder,
      int collideeId = 0,
      int colliderId = 0,
      int triggerId = 0,
      CollisionState state = 0) {
    builder.StartTable(4);
    builder.AddInt(2, triggerId, 0);
    builder.AddInt(1, colliderId, 0);
    builder.AddInt(0, collideeId, 0);
    // The state enum is stored as a byte and added after the three 4-byte ints. A state of 0
    // matches the default, is omitted and reads back as 0.
    builder.AddByte(3, (byte)state, 0);
    return new Offset<TriggerCollision>(builder.EndTable());
  }

  public static void FinishTriggerCollisionBuffer(FlatBufferBuilder builder, Offset<TriggerCollision> offset) { builder.Finish(offset.Value, "trco"); }
}


}
