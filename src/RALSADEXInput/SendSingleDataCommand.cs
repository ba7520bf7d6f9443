/*
 * Wraps each command's single FlatBuffers buffer as one frame appended to the outgoing message.
 */
using FlatBuffers;
using NetMQ;

namespace RALSADEXInput
{
    public abstract class SendSingleDataCommand<T>: SendDataCommand<T> where T: SendDataCommand<T>
    {
        protected abstract void GetData(FlatBufferBuilder fbb);

        protected sealed override void GetOutputData(ref NetMQMessage data)
        {
            // The builder grows from one byte as data is added.
            var fbb = new FlatBufferBuilder(1);
            GetData(fbb);
            data.Append(fbb.SizedByteArray());
        }
    }
}
