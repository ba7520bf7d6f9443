/*
 * Builds one Mesh table of an id, a float vertices vector and a byte triangles vector. It has no
 * Finish helper; Meshes.CreateObjectsVector collects its offsets.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Mesh : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Mesh __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Mesh> CreateMesh(FlatBufferBuilder builder,
      int id = 0,
      VectorOffset verticesOffset = default(VectorOffset),
      VectorOffset trianglesOffset = default(VectorOffset)) {
    builder.StartTable(3);
    builder.AddOffset(2, trianglesOffset.Value, 0);
    builder.AddOffset(1, verticesOffset.Value, 0);
    // An id of 0 matches the default and is omitted, so reads return 0 for it anyway.
    builder.AddInt(0, id, 0);
    return new Offset<Mesh>(builder.EndTable());
  }

  /// <summary>
  /// Triangles are stored at element size 1 and copied in one block, so 6 entries make a 6-byte
  /// body.
  /// </summary>
  public static VectorOffset CreateTrianglesVectorBlock(FlatBufferBuilder builder, byte[] data) { builder.StartVector(1, data.Length, 1); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateVerticesVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
}


}
