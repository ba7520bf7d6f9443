/*
 * Binds the shared audio-sensor command to the EnvironAudioSensor component type.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class AddEnvironAudioSensor : AddAudioSensorCommand<EnvironAudioSensor> { }
}
