/*
 * Builds a Category table with a name string and an inline Color struct. No identifier or Finish
 * helper is defined here, and Categories stores these offsets in its vector.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Category : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Category __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartCategory(FlatBufferBuilder builder) { builder.StartTable(2); }
  public static void AddName(FlatBufferBuilder builder, StringOffset nameOffset) { builder.AddOffset(0, nameOffset.Value, 0); }
  /// <summary>
  /// CreateColor must be the builder's last write before this call.
  /// </summary>
  public static void AddColor(FlatBufferBuilder builder, Offset<Color> colorOffset) { builder.AddStruct(1, colorOffset.Value, 0); }
  public static Offset<Category> EndCategory(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<Category>(o);
  }
}


}
