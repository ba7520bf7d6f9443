/*
 * Reads the buttons of the XR controller on the assigned hand's side as a bitmask and reports only
 * changes. GetButtons sets bit i when the i-th entry of OculusTouchButtons is pressed. If the mask
 * equals the last stored mask it returns 0; otherwise it stores the new mask and returns it.
 */
using System.Collections.Generic;
using Autohand.Demo;
using UnityEngine.XR;
using UnityEngine;

namespace RALSADEX.VR
{
    // Detect Oculus Touch button presses.
    public class OculusTouchButtonListener : MonoBehaviour {
        public Autohand.Hand hand;
        private InputDevice Device {
            get {
                XRNode node;
                // hand must be assigned. Its left flag selects the XR node, and the first device
                // found there is used, or a default InputDevice when none is found.
                if (hand.left) {
                    node = XRNode.LeftHand;
                } else {
                    node = XRNode.RightHand;
                }
                List<InputDevice> devices = new List<InputDevice>();
                InputDevices.GetDevicesAtXRNode(node, devices);

                if (devices.Count > 0) {
                    return devices[0];
                } else {
                    return new InputDevice();
                }
            }
        }

        private static readonly CommonButton[] OculusTouchButtons = new CommonButton[]{
            CommonButton.gripButton, // Index 0
            CommonButton.menuButton, // Index 1
            CommonButton.primaryButton, // Index 2
            CommonButton.secondaryButton, // Index 3
            CommonButton.triggerButton, // Index 4
            CommonButton.primary2DAxisClick, // Index 5
            CommonButton.secondary2DAxisClick}; // Index 6

        private int heldButtons = 0;
        public int GetButtons() {
            int output = 0;

            InputDevice device = Device;
            if (device != null) {
                for (int i = 0; i < OculusTouchButtons.Length; i++) {
                    bool value;
                    if (device.TryGetFeatureValue(XRHandControllerLink.GetCommonButton(OculusTouchButtons[i]), out value)) {
                        if (value) {
                            // For example, grip (bit 0) plus trigger (bit 4) gives 1 + 16 = 17.
                            output += 1 << i;
                        }
                    }
                }
            }

            //Even if a button is held, it counts as 0
            if (output == heldButtons) {
                // Because a new mask is stored, a given combination returns nonzero only on the
                // call where it first appears.
                output = 0;
            } else {
                heldButtons = output;
            }

            return output;

        }
    }
}
