/*
 * Builds a Collision table and finishes it under the "coll" tag. It records collidee and collider
 * ids, a CollisionState byte, impulse and relative velocity Vector3 structs, and a contacts
 * vector. The contacts vector is built before StartCollision: call StartContactsVector, write each
 * 24-byte element in reverse order, then call the builder's EndVector. The structs are created
 * just before their Add calls.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Collision : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool CollisionBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "coll"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Collision __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartCollision(FlatBufferBuilder builder) { builder.StartTable(6); }
  public static void AddCollideeId(FlatBufferBuilder builder, int collideeId) { builder.AddInt(0, collideeId, 0); }
  public static void AddColliderId(FlatBufferBuilder builder, int colliderId) { builder.AddInt(1, colliderId, 0); }
  /// <summary>
  /// The enum is stored as one byte. The state whose value is 0 equals the default and is not
  /// written.
  /// </summary>
  public static void AddState(FlatBufferBuilder builder, CollisionState state) { builder.AddByte(2, (byte)state, 0); }
  public static void AddImpulse(FlatBufferBuilder builder, Offset<Vector3> impulseOffset) { builder.AddStruct(3, impulseOffset.Value, 0); }
  public static void AddRelativeVelocity(FlatBufferBuilder builder, Offset<Vector3> relativeVelocityOffset) { builder.AddStruct(4, relativeVelocityOffset.Value, 0); }
  public static void AddContacts(FlatBufferBuilder builder, VectorOffset contactsOffset) { builder.AddOffset(5, contactsOffset.Value, 0); }
  public static void StartContactsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(24, numElems, 4); }
  public static Offset<Collision> EndCollision(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<Collision>(o);
  }
  public static void FinishCollisionBuffer(FlatBufferBuilder builder, Offset<Collision> offset) { builder.Finish(offset.Value, "coll"); }
}


}
