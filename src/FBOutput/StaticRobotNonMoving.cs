/*
 * Builds a three-slot table for a non-moving robot part with a name, an id and an inline
 * segmentation color, through Start, Add and End calls in that order.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct StaticRobotNonMoving : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public StaticRobotNonMoving __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartStaticRobotNonMoving(FlatBufferBuilder builder) { builder.StartTable(3); }
  /// <summary>
  /// The StringOffset must come from a string created before StartStaticRobotNonMoving, because
  /// strings cannot be written while the table is open.
  /// </summary>
  public static void AddName(FlatBufferBuilder builder, StringOffset nameOffset) { builder.AddOffset(0, nameOffset.Value, 0); }
  public static void AddId(FlatBufferBuilder builder, int id) { builder.AddInt(1, id, 0); }
  public static void AddSegmentationColor(FlatBufferBuilder builder, Offset<Color> segmentationColorOffset) { builder.AddStruct(2, segmentationColorOffset.Value, 0); }
  public static Offset<StaticRobotNonMoving> EndStaticRobotNonMoving(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<StaticRobotNonMoving>(o);
  }
}


}
