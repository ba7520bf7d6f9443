/*
 * Writes a LogMessage of a MessageType value and two strings and finishes it as a root buffer.
 * Both strings are created before CreateLogMessage opens the table.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct LogMessage : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool LogMessageBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "logm"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public LogMessage __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<LogMessage> CreateLogMessage(FlatBufferBuilder builder,
      MessageType messageType = 0,
      StringOffset objectTypeOffset = default(StringOffset),
      StringOffset messageOffset = default(StringOffset)) {
    builder.StartTable(3);
    builder.AddOffset(2, messageOffset.Value, 0);
    builder.AddOffset(1, objectTypeOffset.Value, 0);
    // The enum is cast to byte and goes in after both 4-byte offsets, so they need no padding. A
    // type equal to 0 is not stored.
    builder.AddByte(0, (byte)messageType, 0);
    return new Offset<LogMessage>(builder.EndTable());
  }

  public static void FinishLogMessageBuffer(FlatBufferBuilder builder, Offset<LogMessage> offset) { builder.Finish(offset.Value, "logm"); }
}


}
