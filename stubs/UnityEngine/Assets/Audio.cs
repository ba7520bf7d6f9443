// Stands in for the engine: audio; sources play clips in real time, and the listener hears the mix of what plays (silence when nothing does).
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public struct AudioConfiguration
    {
        public int dspBufferSize;
        public int sampleRate;
    }

    public sealed class AudioSettings
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static AudioConfiguration config = new AudioConfiguration { dspBufferSize = 1024, sampleRate = 48000 };

        /// <summary>
        /// dspTime here is wall-clock seconds since the stopwatch started, whereas Unity counts it
        /// from the samples the audio system has processed.
        /// </summary>
        public static double dspTime => clock.Elapsed.TotalSeconds;
        public static AudioConfiguration GetConfiguration() => config;

        /// <summary>Restarts audio with the new configuration, which stops what plays.</summary>
        public static bool Reset(AudioConfiguration config)
        {
            AudioSettings.config = config;
            foreach (var source in Object.FindObjectsOfType<AudioSource>(true)) source.Stop();
            return true;
        }
    }

    public sealed class AudioClip : Object
    {
        internal float[] data = new float[0];

        private AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };

        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            Array.Copy(data, 0, this.data, start, Math.Min(data.Length, this.data.Length - start));
            return true;
        }
    }

    public class AudioBehaviour : Behaviour { }

    public sealed class AudioListener : AudioBehaviour
    {
        /// <summary>The last samples.Length output samples of one channel: the sum of the playing sources.</summary>
        public static void GetOutputData(float[] samples, int channel)
        {
            Array.Clear(samples, 0, samples.Length);
            double rate = AudioSettings.GetConfiguration().sampleRate;
            foreach (var source in Object.FindObjectsOfType<AudioSource>())
            {
                if (!source.isPlaying) continue;
                var clip = source.clip;
                double now = source.elapsed;
                for (int i = 0; i < samples.Length; i++)
                {
                    double t = now - (samples.Length - i) / rate;
                    if (t < 0) continue;
                    int frame = (int)(t * clip.frequency);
                    if (frame >= clip.samples && !source.loop) continue;
                    samples[i] += clip.data[frame % clip.samples * clip.channels + channel % clip.channels] * source.volume;
                }
            }
        }
    }

    public sealed class AudioSource : AudioBehaviour
    {
        private bool playing;
        private double startedAt, offset;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        /// <summary>
        /// Nothing clamps volume here, so values above 1 or below 0 scale the summed output
        /// directly, whereas Unity clamps an AudioSource's volume to the 0 to 1 range.
        /// </summary>
        public float volume { get; set; } = 1f;
        public bool isPlaying => playing && clip != null && clip.samples > 0 && (loop || elapsed < clip.length);

        /// <summary>The playback position in seconds.</summary>
        public float time
        {
            get => isPlaying ? (float)(elapsed % clip.length) : playing ? 0f : (float)offset;
            set
            {
                offset = value;
                startedAt = AudioSettings.dspTime;
            }
        }

        internal double elapsed => playing ? offset + AudioSettings.dspTime - startedAt : offset;

        public void Play()
        {
            if (playing) offset = 0;
            startedAt = AudioSettings.dspTime;
            playing = true;
        }

        public void Stop()
        {
            playing = false;
            offset = 0;
        }
    }
}
