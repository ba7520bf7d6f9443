/*
 * Sends a block of random bytes, length bytes long, as a Junk FlatBuffer. The bytes are drawn once
 * on first use and then resent unchanged, so changing length afterwards has no effect.
 */
using System;
using FlatBuffers;

namespace RALSADEXInput
{
    public class SendJunk :SendSingleDataCommand<SendJunk>
    {
        public int length = 100000;
        private byte[] output;
        protected override void GetData(FlatBufferBuilder fbb)
        {
            if (output == null) {
                output = new byte[length];
                new Random().NextBytes(output);
            }

	        var offset = FBOutput.Junk.CreateJunkDataVectorBlock(fbb, output);

            FBOutput.Junk.StartJunk(fbb);
            FBOutput.Junk.AddJunkData(fbb, offset);
            FBOutput.Junk.FinishJunkBuffer(fbb, FBOutput.Junk.EndJunk(fbb));
        }
    }
}
