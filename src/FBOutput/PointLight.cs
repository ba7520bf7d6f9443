/*
 * Writes a nested table of a Color struct, a Vector3 struct and two floats, with no identifier.
 * Callers run StartPointLight, create each struct just before its Add call, add the floats, and
 * end the table to get an offset for a parent table.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct PointLight : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public PointLight __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartPointLight(FlatBufferBuilder builder) { builder.StartTable(4); }
  public static void AddColor(FlatBufferBuilder builder, Offset<Color> colorOffset) { builder.AddStruct(0, colorOffset.Value, 0); }
  public static void AddPosition(FlatBufferBuilder builder, Offset<Vector3> positionOffset) { builder.AddStruct(1, positionOffset.Value, 0); }
  /// <summary>
  /// An intensity or range of exactly 0.0 is not stored and reads back as the default.
  /// </summary>
  public static void AddIntensity(FlatBufferBuilder builder, float intensity) { builder.AddFloat(2, intensity, 0.0f); }
  public static void AddRange(FlatBufferBuilder builder, float range) { builder.AddFloat(3, range, 0.0f); }
  public static Offset<PointLight> EndPointLight(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<PointLight>(o);
  }
}


}
