/*
 * Serializes one composite object as a table with an integer id and six vectors of child-table
 * offsets. The child tables are ended first, then each vector is made by its Create*Vector helper.
 * The resulting VectorOffsets go to CreateStaticCompositeObject, which opens the table, fills it
 * and closes it in one call, since no vector can be built while a table is open.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct StaticCompositeObject : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public StaticCompositeObject __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<StaticCompositeObject> CreateStaticCompositeObject(FlatBufferBuilder builder,
      int id = 0,
      VectorOffset nonMachinesOffset = default(VectorOffset),
      VectorOffset lightsOffset = default(VectorOffset),
      VectorOffset hingesOffset = default(VectorOffset),
      VectorOffset springsOffset = default(VectorOffset),
      VectorOffset motorsOffset = default(VectorOffset),
      VectorOffset prismaticJointsOffset = default(VectorOffset)) {
    // Seven slots allow field indices 0–6. A VectorOffset left at its default has Value 0, which
    // equals the default given here, so that slot is omitted and readers find the field absent.
    builder.StartTable(7);
    builder.AddOffset(6, prismaticJointsOffset.Value, 0);
    builder.AddOffset(5, motorsOffset.Value, 0);
    builder.AddOffset(4, springsOffset.Value, 0);
    builder.AddOffset(3, hingesOffset.Value, 0);
    builder.AddOffset(2, lightsOffset.Value, 0);
    builder.AddOffset(1, nonMachinesOffset.Value, 0);
    // An id of 0 matches the default and is not written; readers get back 0 anyway.
    builder.AddInt(0, id, 0);
    return new Offset<StaticCompositeObject>(builder.EndTable());
  }

  /// <summary>
  /// Elements are added from last to first because the buffer grows downward, which leaves data[0]
  /// at index 0. An empty array still yields a zero-length vector, and a null array throws at
  /// data.Length. The five helpers below follow the same pattern.
  /// </summary>
  public static VectorOffset CreateNonMachinesVector(FlatBufferBuilder builder, Offset<StaticSubObject>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreateLightsVector(FlatBufferBuilder builder, Offset<StaticSubObject>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreateHingesVector(FlatBufferBuilder builder, Offset<StaticHinge>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreateSpringsVector(FlatBufferBuilder builder, Offset<StaticSpring>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreateMotorsVector(FlatBufferBuilder builder, Offset<StaticMotor>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreatePrismaticJointsVector(FlatBufferBuilder builder, Offset<StaticPrismaticJoint>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
}


}
