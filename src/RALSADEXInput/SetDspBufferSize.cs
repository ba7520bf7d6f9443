/*
 * Changes the audio DSP buffer size and applies it by resetting the audio system with the new
 * configuration.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class SetDspBufferSize : Command
    {
        public int size = 1024;

        public override void Do()
        {
            AudioConfiguration audioConfig = AudioSettings.GetConfiguration();
            audioConfig.dspBufferSize = size;
            // The new size takes effect only after this Reset.
            AudioSettings.Reset(audioConfig);
            isDone = true;
        }
    }
}
