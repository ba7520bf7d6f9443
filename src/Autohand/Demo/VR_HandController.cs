/*
 * Serializable types pair an OVRInput controller and button with press and release UnityEvents,
 * and pair an OVRFingerEnum finger with a float value.
 */
using Oculus;
using UnityEngine;

namespace Autohand.Demo
{
    [System.Serializable]
    public struct OVRControllerEventData
    {
        public OVRInput.Controller controller;
        public OVRInput.Button button;

        public UnityEngine.Events.UnityEvent OnPress;
        public UnityEngine.Events.UnityEvent OnRelease;

        /// <summary>
        /// Internal, so Unity neither serializes it nor shows it in the inspector.
        /// </summary>
        internal bool pressed;
    }

    public enum OVRFingerEnum
    {
        index = 0, middle = 1, ring = 2, pinky = 3, thumb = 4,
    }

    [System.Serializable]
    public struct FingerBend
    {
        public float amount;
        public OVRFingerEnum finger;
    }

    [System.Serializable]
    public struct FingerBendData
    {
        public float bendValue;
        public OVRFingerEnum finger;
    }
}
