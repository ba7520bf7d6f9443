/*
 * Writes mouse state into a fixed-length output after the "mous" prefix: three button-state bytes,
 * then pointer position and scroll delta as floats. Each update clears the button bytes and sets
 * them again. Nothing is done on subscribe.
 */
using System;
using UnityEngine;

namespace RALSADEXInput
{
    public class SendMouse : SendFixedLengthDataCommand<SendMouse>
    {
        private static readonly byte[] buttonZeros = new byte[3];
        
        protected override int GetOutputLength()
        {
            //0: Button 0 state: 1 when pressed, 2 when held, 4 when released.
            //1: Button 1 state.
            //2: Button 2 state.
            //3: Mouse position x.
            //7: Mouse position y.
            //11: Mouse scrollwheel.
            return 19;
        }

        protected override string GetPrefix()
        {
            return "mous";
        }

        protected override void SetOutputOnUpdate()
        {
            // Cleared first because SetButton writes only when a state applies, so an idle button
            // stays 0.
            Buffer.BlockCopy(buttonZeros, 0, output, PREFIX_LENGTH, 3);
            SetButton(0);
            SetButton(1);
            SetButton(2);
            var mp = Input.mousePosition;
            mp.x.CopyToBytes(output, 11);
            mp.y.CopyToBytes(output, 15);
            Input.mouseScrollDelta.CopyToBytes(output, 19);
        }

        protected override void SetOutputOnSubscribe()
        {
        }

        protected override void OnSubscribeBeforeSetOutput()
        {
        }

        private void SetButton(int button)
        {
            var index = button + PREFIX_LENGTH;
            // The checks run in this order, so the frame a button goes down reports 1 rather than
            // 2.
            if (Input.GetMouseButtonDown(button))
            {
                output[index] = (byte)1;
            }
            else if (Input.GetMouseButton(button))
            {
                output[index] = (byte)2;
            }
            else if (Input.GetMouseButtonUp(button))
            {
                output[index] = (byte)4;
            }
        }
    }
}
