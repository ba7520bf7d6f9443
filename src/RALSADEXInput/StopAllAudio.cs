/*
 * Stops all audio handled by the audio source manager.
 */
using RALSADEX.Audio;
using RALSADEX;

namespace RALSADEXInput
{
    public class StopAllAudio : Command
    {
        public override void Do()
        {
            Singleton<AudioSourceManager>.Instance.StopAllAudio();
            isDone = true;
        }
    }
}
