/*
 * Serializes one AudioSources buffer per request. The buffer holds an entry with the id and
 * playing state of each RalsadexAudioSource in the scene, plus one block of samples read from the
 * audio listener's output. The objects vector and the samples vector are both built before the
 * table is started, so both offsets exist when it is filled.
 */
using FlatBuffers;
using FBOutput;
using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>Send audio source data. Audio source samples are send as serialized floats.</summary>
    public class SendAudioSources : SendSingleDataCommand<SendAudioSources>
    {
        /// <summary>
        /// Shared by every call and overwritten each time; its length of 1024 sets how many output
        /// samples are read and sent.
        /// </summary>
        private static readonly float[] samples = new float[1024];
        
        protected override void GetData(FlatBufferBuilder fbb)
        {
            var ralsadexAudioSources = Object.FindObjectsOfType<RalsadexAudioSource>();
            AudioSources.StartObjectsVector(fbb, ralsadexAudioSources.Length);
            for (var i = 0; i < ralsadexAudioSources.Length; i++)
                FBOutput.AudioSource.CreateAudioSource(fbb, ralsadexAudioSources[i].id, ralsadexAudioSources[i].IsPlaying);
            var ralsadexAudioSourcesO = fbb.EndVector();
            AudioListener.GetOutputData(samples, 0);
            // Serialize
            var samplesO = AudioSources.CreateSamplesVectorBlock(fbb, samples);
            AudioSources.StartAudioSources(fbb);
            AudioSources.AddSamples(fbb, samplesO);
            AudioSources.AddObjects(fbb, ralsadexAudioSourcesO);
            AudioSources.FinishAudioSourcesBuffer(fbb, AudioSources.EndAudioSources(fbb));
        }
    }
}
