/*
 * Builds an AvatarSegmentationColor table pairing an id string with an inline Color struct and
 * finishes it under the "avsc" tag. The id string is created first. Then come
 * StartAvatarSegmentationColor, AddId, CreateColor immediately followed by AddSegmentationColor,
 * and EndAvatarSegmentationColor.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct AvatarSegmentationColor : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool AvatarSegmentationColorBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "avsc"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public AvatarSegmentationColor __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartAvatarSegmentationColor(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddId(FlatBufferBuilder builder, StringOffset idOffset) { builder.AddOffset(0, idOffset.Value, 0); }
  /// <summary>
  /// The Color must be created right before this call, while the table is open, because structs are
  /// stored inline in the table.
  /// </summary>
  public static void AddSegmentationColor(FlatBufferBuilder builder, Offset<Color> segmentationColorOffset) { builder.AddStruct(1, segmentationColorOffset.Value, 0); }
  public static Offset<AvatarSegmentationColor> EndAvatarSegmentationColor(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<AvatarSegmentationColor>(o);
  }
  public static void FinishAvatarSegmentationColorBuffer(FlatBufferBuilder builder, Offset<AvatarSegmentationColor> offset) { builder.Finish(offset.Value, "avsc"); }
}


}
