/*
 * Binds the shared audio-sensor command to the AudioSensor component type.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class AddAudioSensor : AddAudioSensorCommand<AudioSensor> { }
}
