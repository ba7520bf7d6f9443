using UnityEngine;

namespace RALSADEX.Audio
{
    /// <summary>
    /// Controls every audio source that the simulation plays.
    /// </summary>
    public class AudioSourceManager : Singleton<AudioSourceManager>
    {
        /// <summary>
        /// Each stopped source then reports that it is done and destroys itself.
        /// </summary>
        public void StopAllAudio()
        {
            foreach (RalsadexAudioSource source in FindObjectsOfType<RalsadexAudioSource>())
            {
                source.GetComponent<AudioSource>().Stop();
            }
        }
    }
}
