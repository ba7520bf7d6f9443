/*
 * Builds a CameraMatrices table and finishes it under the "cama" tag. It holds an avatar id string
 * and two float vectors for the projection and camera matrices. The string and both vectors are
 * created before CreateCameraMatrices, which stores their offsets, and FinishCameraMatricesBuffer
 * then makes the table the root.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct CameraMatrices : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool CameraMatricesBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "cama"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public CameraMatrices __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<CameraMatrices> CreateCameraMatrices(FlatBufferBuilder builder,
      StringOffset avatarIdOffset = default(StringOffset),
      VectorOffset projectionMatrixOffset = default(VectorOffset),
      VectorOffset cameraMatrixOffset = default(VectorOffset)) {
    builder.StartTable(3);
    // Slots are added from last to first. A field left at its default offset of 0 is omitted, so a
    // reader finds it absent.
    builder.AddOffset(2, cameraMatrixOffset.Value, 0);
    builder.AddOffset(1, projectionMatrixOffset.Value, 0);
    builder.AddOffset(0, avatarIdOffset.Value, 0);
    return new Offset<CameraMatrices>(builder.EndTable());
  }

  public static VectorOffset CreateProjectionMatrixVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static VectorOffset CreateCameraMatrixVectorBlock(FlatBufferBuilder builder, float[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void FinishCameraMatricesBuffer(FlatBufferBuilder builder, Offset<CameraMatrices> offset) { builder.Finish(offset.Value, "cama"); }
}


}
