/*
 * Sends the target frame rate, NetworkManager.dt cast to float and Unity's fixed physics time step
 * in a Framerate FlatBuffer on each call.
 */
using UnityEngine;
using FlatBuffers;
using RALSADEX;

namespace RALSADEXInput
{
    public class SendFramerate : SendSingleDataCommand<SendFramerate>
    {
        protected override void GetData(FlatBufferBuilder fbb)
        {
            FBOutput.Framerate.FinishFramerateBuffer(fbb, FBOutput.Framerate.CreateFramerate(fbb,
                Application.targetFrameRate, (float)NetworkManager.dt, Time.fixedDeltaTime));
        }
    }
}
