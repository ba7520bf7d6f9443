/*
 * Builds a table pairing a name with a vector of material name strings. The vector is built either
 * by passing StringOffsets to CreateMaterialsVector or by hand after StartMaterialsVector.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct SubObjectMaterials : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public SubObjectMaterials __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartSubObjectMaterials(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddName(FlatBufferBuilder builder, StringOffset nameOffset) { builder.AddOffset(0, nameOffset.Value, 0); }
  public static void AddMaterials(FlatBufferBuilder builder, VectorOffset materialsOffset) { builder.AddOffset(1, materialsOffset.Value, 0); }
  public static VectorOffset CreateMaterialsVector(FlatBufferBuilder builder, StringOffset[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  /// <summary>
  /// Opens the vector for manual filling. The caller then adds numElems string offsets from last to
  /// first and closes it with builder.EndVector, all before StartSubObjectMaterials.
  /// </summary>
  public static void StartMaterialsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<SubObjectMaterials> EndSubObjectMaterials(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<SubObjectMaterials>(o);
  }
}


}
