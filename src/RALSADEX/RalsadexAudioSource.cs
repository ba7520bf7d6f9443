/*
 * Reports when a sound finishes. Init stores the ID and the AudioSource on the same GameObject,
 * then polls on each simulated physics step. Once playback has stopped, it swaps to the output
 * callback, which appends an AudioSourceDone message with that ID, unsubscribes and destroys the
 * GameObject. Init must run before the first physics step or IsPlaying is read, since audioSource
 * is only set there.
 */
using UnityEngine;
using NetMQ;

namespace RALSADEX
{
    public class RalsadexAudioSource : MonoBehaviour
    {
        [HideInInspector]
        public int id;
        AudioSource audioSource;

        public bool IsPlaying { 
            get { return audioSource.isPlaying; }
        }
        
        public void Init(int id)
        {
            this.id = id;
            this.audioSource = this.GetComponent<AudioSource>();
            NetworkManager.onSimulatePhysics += this.OnSimulatePhysics;
        }
        
        void OnSimulatePhysics()
        {
            // This also fires if the clip never started, so the done message can go out on the
            // first step after Init.
            if (!audioSource.isPlaying)
            {
                NetworkManager.onSimulatePhysics -= this.OnSimulatePhysics;
                NetworkManager.getOutputData += GetOutputData;
            }
        }

        private void GetOutputData(ref NetMQMessage message)
        {
            Google.FlatBuffers.FlatBufferBuilder fbb = new Google.FlatBuffers.FlatBufferBuilder(1);
            var id = FBOutput.AudioSourceDone.CreateAudioSourceDone(fbb, this.id);
            FBOutput.AudioSourceDone.FinishAudioSourceDoneBuffer(fbb, id);
            
            message.Append(fbb.SizedByteArray());
            
            NetworkManager.getOutputData -= GetOutputData;
            Destroy(this.gameObject);
        }

        void OnDestroy()
        {
            // The clip is destroyed with the object, so a clip shared with another source would
            // stop working there too.
            if (audioSource != null && audioSource.clip != null)
            {
                Destroy(audioSource.clip);
            }
            
            NetworkManager.onSimulatePhysics -= this.OnSimulatePhysics;
        }
    }
}
