/*
 * Writes three flags and seven floats into one root table tagged "post" with a single create call.
 * FinishPostProcessBuffer then marks that table as the buffer root.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct PostProcess : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool PostProcessBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "post"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public PostProcess __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<PostProcess> CreatePostProcess(FlatBufferBuilder builder,
      bool enabled = false,
      float aoIntensity = 0.0f,
      float aoThicknessModifier = 0.0f,
      float aperture = 0.0f,
      float focusDistance = 0.0f,
      float contrast = 0.0f,
      float postExposure = 0.0f,
      float saturation = 0.0f,
      bool screenSpaceReflections = false,
      bool vignette = false) {
    builder.StartTable(10);
    // The seven floats are added first and the three bools last, so the 4-byte values are placed
    // before the 1-byte ones. Slot numbers still follow the parameter order, from enabled in slot
    // 0 to vignette in slot 9. Any value equal to 0.0 or false is left out.
    builder.AddFloat(7, saturation, 0.0f);
    builder.AddFloat(6, postExposure, 0.0f);
    builder.AddFloat(5, contrast, 0.0f);
    builder.AddFloat(4, focusDistance, 0.0f);
    builder.AddFloat(3, aperture, 0.0f);
    builder.AddFloat(2, aoThicknessModifier, 0.0f);
    builder.AddFloat(1, aoIntensity, 0.0f);
    builder.AddBool(9, vignette, false);
    builder.AddBool(8, screenSpaceReflections, false);
    builder.AddBool(0, enabled, false);
    return new Offset<PostProcess>(builder.EndTable());
  }

  public static void FinishPostProcessBuffer(FlatBufferBuilder builder, Offset<PostProcess> offset) { builder.Finish(offset.Value, "post"); }
}


}
