using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Listens to the scene's environment audio from the avatar's sensor container.
    /// </summary>
    [RequireComponent(typeof(AudioListener))]
    public class EnvironAudioSensor : SensorBase { }
}
