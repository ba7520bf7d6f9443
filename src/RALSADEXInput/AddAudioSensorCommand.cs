/*
 * Puts a T component on the avatar's sensor container and destroys each AudioListener whose
 * GameObject differs from that component's GameObject.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public abstract class AddAudioSensorCommand<T> : AvatarCommand where T : Component
    {
        public sealed override void Do()
        {
            // Without an avatar, the command finishes having changed nothing.
            if (Avatar == null)
            {
                isDone = true;
                return;
            }
            T newAudioSensor = Avatar.SensorContainer.gameObject.GetOrAddComponent<T>();
            var listeners = GameObject.FindObjectsOfType<AudioListener>();
            for (int i = 0; i < listeners.Length; i++)
            {
                if (!listeners[i].gameObject.Equals(newAudioSensor.gameObject))
                {
                    Object.Destroy(listeners[i]);
                }
            }
            isDone = true;
        }
    }
}
