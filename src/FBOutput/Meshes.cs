/*
 * Root table holding a vector of Mesh tables. End each Mesh first, pass their offsets to
 * CreateObjectsVector, then call CreateMeshes and FinishMeshesBuffer.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Meshes : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool MeshesBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "mshs"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Meshes __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Meshes> CreateMeshes(FlatBufferBuilder builder,
      VectorOffset objectsOffset = default(VectorOffset)) {
    builder.StartTable(1);
    builder.AddOffset(0, objectsOffset.Value, 0);
    return new Offset<Meshes>(builder.EndTable());
  }

  /// <summary>
  /// Adds offsets last to first so data[0] reads back first; for three meshes, the pushes are
  /// data[2], data[1], data[0].
  /// </summary>
  public static VectorOffset CreateObjectsVector(FlatBufferBuilder builder, Offset<Mesh>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static void FinishMeshesBuffer(FlatBufferBuilder builder, Offset<Meshes> offset) { builder.Finish(offset.Value, "mshs"); }
}


}
