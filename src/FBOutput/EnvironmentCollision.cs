/*
 * Builds an EnvironmentCollision table of an object id, a CollisionState byte, a floor flag and a
 * contacts vector, finished under the "enco" tag. The contacts vector has no start helper here, so
 * it is built directly on the builder before StartEnvironmentCollision.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct EnvironmentCollision : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool EnvironmentCollisionBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "enco"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public EnvironmentCollision __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartEnvironmentCollision(FlatBufferBuilder builder) { builder.StartTable(4); }
  public static void AddObjectId(FlatBufferBuilder builder, int objectId) { builder.AddInt(0, objectId, 0); }
  /// <summary>
  /// The state is cast to one byte. The zero state and a false floor are defaults and are not
  /// written.
  /// </summary>
  public static void AddState(FlatBufferBuilder builder, CollisionState state) { builder.AddByte(1, (byte)state, 0); }
  public static void AddFloor(FlatBufferBuilder builder, bool floor) { builder.AddBool(2, floor, false); }
  /// <summary>
  /// The offset must come from a vector that was ended before this table was started.
  /// </summary>
  public static void AddContacts(FlatBufferBuilder builder, VectorOffset contactsOffset) { builder.AddOffset(3, contactsOffset.Value, 0); }
  public static Offset<EnvironmentCollision> EndEnvironmentCollision(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<EnvironmentCollision>(o);
  }
  public static void FinishEnvironmentCollisionBuffer(FlatBufferBuilder builder, Offset<EnvironmentCollision> offset) { builder.Finish(offset.Value, "enco"); }
}


}
