/*
 * Sends the Oculus Touch rig's static description: its main body id, its left and right hand ids
 * and its humanHands value.
 */
using FlatBuffers;
using FBOutput;
using RALSADEX.VR;

namespace RALSADEXInput
{
    public class SendStaticOculusTouch: SendVrCommand<OculusTouchRig, SendStaticOculusTouch>
    {
        protected override void GetData(FlatBufferBuilder fbb)
        {
            var data = StaticOculusTouch.CreateStaticOculusTouch(fbb, rig.mainBodyID, rig.leftHandID, rig.rightHandID, rig.humanHands);
            StaticOculusTouch.FinishStaticOculusTouchBuffer(fbb, data);
        }
    }
}
