/*
 * Writes a Framerate table of one int and two floats and finishes it as a root buffer. All three
 * are scalars, so nothing else needs building before CreateFramerate.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Framerate : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool FramerateBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "frat"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Framerate __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Framerate> CreateFramerate(FlatBufferBuilder builder,
      int targetFramerate = 0,
      float frameDt = 0.0f,
      float physicsTimeStep = 0.0f) {
    builder.StartTable(3);
    // Any of the three values equal to 0 is left out of the buffer and reads back as 0, so a
    // stored zero and a missing field look the same.
    builder.AddFloat(2, physicsTimeStep, 0.0f);
    builder.AddFloat(1, frameDt, 0.0f);
    builder.AddInt(0, targetFramerate, 0);
    return new Offset<Framerate>(builder.EndTable());
  }

  public static void FinishFramerateBuffer(FlatBufferBuilder builder, Offset<Framerate> offset) { builder.Finish(offset.Value, "frat"); }
}


}
