/*
 * Hands the builder to LightManager, which writes the lights buffer into it directly.
 */
using RALSADEX;
using FlatBuffers;

namespace RALSADEXInput
{
    public class SendLights : SendSingleDataCommand<SendLights>
    {
        protected override void GetData(FlatBufferBuilder fbb)
        {
            Singleton<LightManager>.Instance.SendLights(ref fbb);
        }
    }
}
