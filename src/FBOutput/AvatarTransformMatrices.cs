/*
 * Builds an AvatarTransformMatrices table and finishes it under the "avtm" tag. It holds a vector
 * of avatar id strings and two flat float vectors. The strings are created first, then the id
 * vector is built from their offsets, along with the two float blocks. All three vector offsets go
 * to CreateAvatarTransformMatrices before FinishAvatarTransformMatricesBuffer is called.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct AvatarTransformMatrices : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool AvatarTransformMatricesBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "avtm"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public AvatarTransformMatrices __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<AvatarTransformMatrices> CreateAvatarTransformMatrices(FlatBufferBuilder builder,
      VectorOffset avatarIdsOffset = default(VectorOffset),
      VectorOffset avatarMatricesOffset = default(VectorOffset),
      VectorOffset sensorContainerMatricesOffset = default(VectorOffset)) {
    builder.StartTable(3);
    builder.AddOffset(2, sensorContainerMatricesOffset.Value, 0);
    builder.AddOffset(1, avatarMatricesOffset.Value, 0);
    builder.AddOffset(0, avatarIdsOffset.Value, 0);
    return new Offset<AvatarTransformMatrices>(builder.EndTable());
  }

  /// <summary>
  /// The loop walks the array from the last index down because the builder writes back to front, so
  /// data[0] ends up as the first vector element. An empty array gives an empty vector.
  /// </summary>
  public static VectorOffset CreateAvatarIdsVector(FlatBufferBuilder builder, StringOffset[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreateAvatarMatricesVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateSensorContainerMatricesVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishAvatarTransformMatricesBuffer(FlatBufferBuilder builder, Offset<AvatarTransformMatrices> offset) { builder.Finish(offset.Value, "avtm"); }
}


}
