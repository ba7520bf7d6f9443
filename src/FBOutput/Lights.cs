/*
 * Writes directional and point light lists into a Lights table and finishes it as a root buffer.
 * Each light table is built and ended first, and their offsets go through the matching
 * Create…Vector. Then call CreateLights and FinishLightsBuffer.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Lights : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool LightsBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "ligh"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Lights __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Lights> CreateLights(FlatBufferBuilder builder,
      VectorOffset directionalLightsOffset = default(VectorOffset),
      VectorOffset pointLightsOffset = default(VectorOffset)) {
    builder.StartTable(2);
    builder.AddOffset(1, pointLightsOffset.Value, 0);
    builder.AddOffset(0, directionalLightsOffset.Value, 0);
    return new Offset<Lights>(builder.EndTable());
  }

  /// <summary>
  /// Opens the vector only. The caller must then AddOffset each element in reverse order and call
  /// EndVector on the builder, starting no other object in between.
  /// </summary>
  public static void StartDirectionalLightsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  /// <summary>
  /// Walks from the last element down so data[0] ends up first; for two lights, the pushes are
  /// data[1], then data[0]. Each offset must refer to a table already ended on this builder.
  /// </summary>
  public static VectorOffset CreateDirectionalLightsVector(FlatBufferBuilder builder, Offset<DirectionalLight>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreatePointLightsVector(FlatBufferBuilder builder, Offset<PointLight>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static void FinishLightsBuffer(FlatBufferBuilder builder, Offset<Lights> offset) { builder.Finish(offset.Value, "ligh"); }
}


}
