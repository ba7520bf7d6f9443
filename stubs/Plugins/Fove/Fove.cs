// Stands in for the FOVE SDK: an idle headset whose open eyes look along its camera's forward.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fove
{
    [Flags]
    public enum ClientCapabilities { None = 0, EyeTracking = 1, GazeDepth = 2, PupilRadius = 4, GazedObjectDetection = 8, EyeTorsion = 16 }

    public enum Eye { Left, Right }

    public enum EyeState { NotDetected, Opened, Closed }

    public struct Result<T>
    {
        public T value;
        private readonly bool valid;

        public Result(T value, bool valid = true)
        {
            this.value = value;
            this.valid = valid;
        }

        public bool IsValid => valid;
    }

    public class CalibrationOptions
    {
        public bool restart;
        // The callers pass the project's own enums.
        public Enum eyeByEye;
        public Enum method;
        public Enum eyeTorsion;
    }
}

namespace Fove.Unity
{
    public class FoveInterface : MonoBehaviour
    {
        public enum PlayerPose { Standing, Sitting }

        // Half the distance between the eyes, in metres.
        private const float HalfIpd = 0.032f;

        public bool fetchGaze = true;
        public bool fetchOrientation = true;
        public bool fetchPosition = true;
        public PlayerPose poseType;

        public bool TimewarpDisabled { get; set; }

        public Camera Camera
        {
            get
            {
                var camera = GetComponent<Camera>();
                return camera != null ? camera : gameObject.AddComponent<Camera>();
            }
        }

        // The idle headset has no compositor to hand the camera to.
        public void RegisterCameraObject() { }

        public Result<Ray> GetGazeRay(Eye eye)
        {
            var t = Camera.transform;
            return Gaze(t.position + t.right * (eye == Eye.Left ? -HalfIpd : HalfIpd), FoveManager.eyeStates[(int)eye] == EyeState.Opened);
        }

        public Result<Ray> GetCombinedGazeRay() =>
            Gaze(Camera.transform.position, FoveManager.eyeStates[0] == EyeState.Opened || FoveManager.eyeStates[1] == EyeState.Opened);

        private Result<Ray> Gaze(Vector3 origin, bool open) => new Result<Ray>(new Ray(origin, Camera.transform.forward), fetchGaze && open);
    }

    public class FoveManager : MonoBehaviour
    {
        // The eyes, left then right: open until a test sets them.
        public static readonly EyeState[] eyeStates = { EyeState.Opened, EyeState.Opened };
        public static ClientCapabilities capabilities;
        public static bool calibrated;
        public static string currentProfile;
        private static readonly List<string> profiles = new List<string>();

        public static void RegisterCapabilities(ClientCapabilities caps) => capabilities |= caps;

        // The idle headset has no pose to take as zero.
        public static void TareOrientation() { }

        public static void TarePosition() { }

        public static Result<EyeState> GetEyeState(Eye eye) =>
            new Result<EyeState>(eyeStates[(int)eye], (capabilities & ClientCapabilities.EyeTracking) != 0);

        public static Result<bool> IsEyeTrackingCalibrated() => new Result<bool>(calibrated);

        // Nobody wears the idle headset, so a calibration ends at once.
        public static void StartEyeTrackingCalibration(CalibrationOptions options) => calibrated = true;

        public static Result<List<string>> ListProfiles() => new Result<List<string>>(new List<string>(profiles));

        public static void CreateProfile(string profile)
        {
            if (!profiles.Contains(profile)) profiles.Add(profile);
        }

        public static void SetCurrentProfile(string profile)
        {
            if (profiles.Contains(profile)) currentProfile = profile;
        }
    }
}
