/*
 * Runs a hold-to-press button: a hand-physics bone entering the trigger starts a press, and while
 * a bone stays inside the colour fades toward a lighter tint. When the fade completes, the state
 * becomes pressed and onPress fires. A bone leaving the trigger restores the colour and state, so
 * each press needs a fresh entry.
 */
using UnityEngine;
using System;
using Leap.Unity.Interaction.PhysicsHands;
using Leap.Unity.Interaction;

namespace RALSADEX.VR
{
    public class LeapMotionUIButton : MonoBehaviour
    {
        /// <summary>
        /// At 2 per second, colorLerp reaches 1 after about half a second of contact.
        /// </summary>
        const float COLOR_LERP_SPEED = 2f;

        public System.Action onPress;

        [SerializeField] MeshRenderer meshRenderer;
        [SerializeField] Color defaultColor;
        Color lighterColor;
        float colorLerp;

        ButtonState state = ButtonState.none;

        enum ButtonState { none, beingPressed, pressed };

        public void SetDefaultColor()
        {
            meshRenderer.material.SetColor("_Color", defaultColor);
            colorLerp = 0;
            state = ButtonState.none;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }

        void Awake()
        {
            // This is the tint 60% of the way from defaultColor to white.
            lighterColor = Color.Lerp(defaultColor, Color.white, 0.6f);
        }

        void OnTriggerEnter(Collider other)
        {
            if (state == ButtonState.none && other.GetComponent<PhysicsBone>() != null)
            {
                state = ButtonState.beingPressed;
            }
        }
        void OnTriggerStay(Collider other)
        {
            if (state == ButtonState.beingPressed && other.GetComponent<PhysicsBone>() != null)
            {
                colorLerp += Time.deltaTime * COLOR_LERP_SPEED;
                if (colorLerp > 1)
                {
                    colorLerp = 1f;
                    // Leaving beingPressed stops further increments, so onPress fires once per
                    // contact.
                    state = ButtonState.pressed;
                    onPress?.Invoke();
                }
                meshRenderer.material.SetColor("_Color", Color.Lerp(defaultColor, lighterColor, colorLerp));
            }
        }
        void OnTriggerExit(Collider other)
        {
            // Any bone exiting resets the button, even if other bones are still inside.
            if (state != ButtonState.none && other.GetComponent<PhysicsBone>() != null)
            {
                state = ButtonState.none;
                SetDefaultColor();
            }
        }
    }
}
