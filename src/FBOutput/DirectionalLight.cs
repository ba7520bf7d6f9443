/*
 * Builds a DirectionalLight table from a Color struct, a Quaternion rotation and a float
 * intensity. No identifier or Finish helper is defined here.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct DirectionalLight : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public DirectionalLight __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartDirectionalLight(FlatBufferBuilder builder) { builder.StartTable(3); }
  /// <summary>
  /// Each struct must be created right before its Add call, after StartDirectionalLight.
  /// </summary>
  public static void AddColor(FlatBufferBuilder builder, Offset<Color> colorOffset) { builder.AddStruct(0, colorOffset.Value, 0); }
  public static void AddRotation(FlatBufferBuilder builder, Offset<Quaternion> rotationOffset) { builder.AddStruct(1, rotationOffset.Value, 0); }
  /// <summary>
  /// An intensity of exactly 0.0 is the default and is left out.
  /// </summary>
  public static void AddIntensity(FlatBufferBuilder builder, float intensity) { builder.AddFloat(2, intensity, 0.0f); }
  public static Offset<DirectionalLight> EndDirectionalLight(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<DirectionalLight>(o);
  }
}


}
