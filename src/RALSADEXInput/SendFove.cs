/*
 * Serializes Fove rig data by handing the whole buffer build to the active rig.
 */
using FlatBuffers;
using RALSADEX.VR;

namespace RALSADEXInput
{
    public class SendFove : SendVrCommand<FoveLeapMotionRig, SendFove>
    {
        protected override void GetData(FlatBufferBuilder fbb)
        {
            rig.SendFove(fbb);
        }
    }
}
