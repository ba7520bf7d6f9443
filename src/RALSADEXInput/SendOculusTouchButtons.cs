/*
 * Sends the current state of both Oculus Touch controllers: the button states from each hand's
 * button listener and each controller's primary 2D joystick axis.
 */
using FlatBuffers;
using RALSADEX.VR;
using UnityEngine;

namespace RALSADEXInput
{
    public class SendOculusTouchButtons: SendVrCommand<OculusTouchRig, SendOculusTouchButtons>
    {
        protected override void GetData(FlatBufferBuilder fbb)
        {
            Vector2 leftJoystickAxis = rig.leftControllerLink.GetAxis2D(Autohand.Demo.Common2DAxis.primaryAxis);
            Vector2 rightJoystickAxis = rig.rightControllerLink.GetAxis2D(Autohand.Demo.Common2DAxis.primaryAxis);
            
            // Each axis is sent as a two-float vector, x then y, with the left controller's values
            // before the right's.
            var data = FBOutput.OculusTouchButtons.CreateOculusTouchButtons(fbb, rig.leftButtonListener.GetButtons(), rig.rightButtonListener.GetButtons(), FBOutput.OculusTouchButtons.CreateLeftAxisVector(fbb, new [] { leftJoystickAxis.x, leftJoystickAxis.y }), FBOutput.OculusTouchButtons.CreateRightAxisVector(fbb, new [] { rightJoystickAxis.x, rightJoystickAxis.y }));
            FBOutput.OculusTouchButtons.FinishOculusTouchButtonsBuffer(fbb, data);
        }
    }
}
