/*
 * Builds one JointDrive table of a limits flag, five floats and a DriveAxis value in a single
 * call. It has no Finish or identifier helper of its own.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct JointDrive : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public JointDrive __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<JointDrive> CreateJointDrive(FlatBufferBuilder builder,
      bool limits = false,
      float lowerLimit = 0.0f,
      float upperLimit = 0.0f,
      float stiffness = 0.0f,
      float damping = 0.0f,
      float forceLimit = 0.0f,
      DriveAxis axis = 0) {
    builder.StartTable(7);
    // The five floats go in first, then the 1-byte axis and bool, so the 4-byte values stay
    // aligned with no padding between them.
    builder.AddFloat(5, forceLimit, 0.0f);
    builder.AddFloat(4, damping, 0.0f);
    builder.AddFloat(3, stiffness, 0.0f);
    builder.AddFloat(2, upperLimit, 0.0f);
    builder.AddFloat(1, lowerLimit, 0.0f);
    // The enum is stored as one byte; its default of 0 is omitted.
    builder.AddByte(6, (byte)axis, 0);
    builder.AddBool(0, limits, false);
    return new Offset<JointDrive>(builder.EndTable());
  }
}


}
