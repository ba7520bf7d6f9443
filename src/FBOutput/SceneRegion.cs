/*
 * Writes a 28-byte fixed struct inline: an int Id followed by two groups of three floats.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct SceneRegion : IFlatbufferObject
{
  private Struct __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Struct(_i, _bb); }
  public SceneRegion __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<SceneRegion> CreateSceneRegion(FlatBufferBuilder builder, int Id, float center_X, float center_Y, float center_Z, float bounds_X, float bounds_Y, float bounds_Z) {
    // The outer Prep reserves all 28 bytes, and each inner Prep(4, 12) covers one 12-byte group.
    // Writes go backward, so the memory order is Id, then center X, Y, Z, then bounds X, Y, Z.
    builder.Prep(4, 28);
    builder.Prep(4, 12);
    builder.PutFloat(bounds_Z);
    builder.PutFloat(bounds_Y);
    builder.PutFloat(bounds_X);
    builder.Prep(4, 12);
    builder.PutFloat(center_Z);
    builder.PutFloat(center_Y);
    builder.PutFloat(center_X);
    builder.PutInt(Id);
    return new Offset<SceneRegion>(builder.Offset);
  }
}


}
