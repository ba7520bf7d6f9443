/*
 * Builds a root table tagged "vrri" for a rig. It holds forward, position and rotation structs,
 * left-hand, right-hand and head transforms stored inline, and two int vectors of held ids. The
 * held vectors are made before StartVRRig. Each struct is created immediately before its Add call
 * while the table is open, then EndVRRig closes the table and FinishVRRigBuffer writes the root.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct VRRig : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool VRRigBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "vrri"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public VRRig __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static void StartVRRig(FlatBufferBuilder builder) { builder.StartTable(8); }
  /// <summary>
  /// AddStruct requires the struct offset to equal the builder's current position, so the Vector3
  /// must be written directly before this call with nothing in between.
  /// </summary>
  public static void AddForward(FlatBufferBuilder builder, Offset<Vector3> forwardOffset) { builder.AddStruct(0, forwardOffset.Value, 0); }
  public static void AddPosition(FlatBufferBuilder builder, Offset<Vector3> positionOffset) { builder.AddStruct(1, positionOffset.Value, 0); }
  public static void AddRotation(FlatBufferBuilder builder, Offset<Quaternion> rotationOffset) { builder.AddStruct(2, rotationOffset.Value, 0); }
  public static void AddLeftHand(FlatBufferBuilder builder, Offset<SimpleTransform> leftHandOffset) { builder.AddStruct(3, leftHandOffset.Value, 0); }
  public static void AddRightHand(FlatBufferBuilder builder, Offset<SimpleTransform> rightHandOffset) { builder.AddStruct(4, rightHandOffset.Value, 0); }
  public static void AddHead(FlatBufferBuilder builder, Offset<SimpleTransform> headOffset) { builder.AddStruct(5, headOffset.Value, 0); }
  public static void AddHeldLeft(FlatBufferBuilder builder, VectorOffset heldLeftOffset) { builder.AddOffset(6, heldLeftOffset.Value, 0); }
  /// <summary>
  /// Ints are added one at a time from the end so that data[0] comes first, giving the same layout
  /// as a block copy. A null array throws at data.Length.
  /// </summary>
  public static VectorOffset CreateHeldLeftVector(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddInt(data[i]); return builder.EndVector(); }
  public static void AddHeldRight(FlatBufferBuilder builder, VectorOffset heldRightOffset) { builder.AddOffset(7, heldRightOffset.Value, 0); }
  public static VectorOffset CreateHeldRightVector(FlatBufferBuilder builder, int[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddInt(data[i]); return builder.EndVector(); }
  public static Offset<VRRig> EndVRRig(FlatBufferBuilder builder) {
    int o = builder.EndTable();
    return new Offset<VRRig>(o);
  }
  public static void FinishVRRigBuffer(FlatBufferBuilder builder, Offset<VRRig> offset) { builder.Finish(offset.Value, "vrri"); }
}


}
