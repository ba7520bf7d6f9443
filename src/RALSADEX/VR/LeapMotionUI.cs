/*
 * Connects four UI buttons to the rig, so pressing button N sets rig.buttonPresses[N]. It also
 * resets the colours of all four buttons and shows or hides them together.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RALSADEX.VR {
    public class LeapMotionUI : MonoBehaviour {

        [Header("Buttons")]
        [SerializeField]
        private LeapMotionUIButton button0;
        [SerializeField]
        private LeapMotionUIButton button1;
        [SerializeField]
        private LeapMotionUIButton button2;
        [SerializeField]
        private LeapMotionUIButton button3;
        [Header("Rig")]
        [SerializeField]
        private LeapMotionRig rig;

        private LeapMotionUIButton[] buttons;

        private void Awake() {
            buttons = new LeapMotionUIButton[] {button0, button1, button2, button3};
            for (int i = 0; i < buttons.Length; i++) {
                // Copying i into a local gives each handler its own index. A for-loop variable is
                // shared by every closure, so capturing i directly would make every handler see
                // its final value, 4.
                int index = i;
                buttons[i].onPress += () => {
                    rig.Press(index);
                };
            }
        }

        /// <summary>
        /// Colours are reset on every enable, which runs after Awake has filled buttons.
        /// </summary>
        private void OnEnable() {
            for (int i = 0; i < buttons.Length; i++) {
                buttons[i].SetDefaultColor();
            }
        }

        public void ShowButtons() {
            for (int i = 0; i < buttons.Length; i++) {
                buttons[i].Show();
            }
        }

        public void HideButtons() {
            for (int i = 0; i < buttons.Length; i++) {
                buttons[i].Hide();
            }
        }
    }
}
