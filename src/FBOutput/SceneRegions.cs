/*
 * Builds a root table tagged "sreg" whose only field is a vector of SceneRegion structs stored
 * inline.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct SceneRegions : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool SceneRegionsBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "sreg"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public SceneRegions __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartSceneRegions(FlatBufferBuilder builder) { builder.StartTable(1); }
  public static void AddRegions(FlatBufferBuilder builder, VectorOffset regionsOffset) { builder.AddOffset(0, regionsOffset.Value, 0); }
  /// <summary>
  /// The element size of 28 matches one SceneRegion, so structs are written straight into the
  /// vector. Call CreateSceneRegion numElems times from the last region to the first, then
  /// builder.EndVector(), and pass that offset to AddRegions after StartSceneRegions.
  /// </summary>
  public static void StartRegionsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(28, numElems, 4); }
  public static Offset<SceneRegions> EndSceneRegions(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<SceneRegions>(o);
  }
  public static void FinishSceneRegionsBuffer(FlatBufferBuilder builder, Offset<SceneRegions> offset) { builder.Finish(offset.Value, "sreg"); }
}


}
