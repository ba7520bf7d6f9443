/*
 * Stores two strings in a root table tagged "scen". Both strings must be created on the builder
 * before CreateScene, and FinishSceneBuffer writes the root offset and the identifier.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Scene : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool SceneBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "scen"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Scene __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Scene> CreateScene(FlatBufferBuilder builder,
      StringOffset nameOffset = default(StringOffset),
      StringOffset urlOffset = default(StringOffset)) {
    builder.StartTable(2);
    // A default StringOffset omits that field instead of writing an empty string.
    builder.AddOffset(1, urlOffset.Value, 0);
    builder.AddOffset(0, nameOffset.Value, 0);
    return new Offset<Scene>(builder.EndTable());
  }

  public static void FinishSceneBuffer(FlatBufferBuilder builder, Offset<Scene> offset) { builder.Finish(offset.Value, "scen"); }
}


}
