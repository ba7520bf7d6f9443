/*
 * Hands the whole scene data message to the scene manager's own serializer.
 */
using FlatBuffers;
using RALSADEX;

namespace RALSADEXInput
{
    public class SendScene : SendSingleDataCommand<SendScene>
    {
        protected override void GetData(FlatBufferBuilder fbb)
        {
            Singleton<RALSADEXScenesManager>.Instance.SendSceneData(fbb);
        }
    }
}
