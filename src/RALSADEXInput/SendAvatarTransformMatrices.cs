using System.Linq;
using FBOutput;
using FlatBuffers;
using NetMQ;
using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>Send the position of each avatar in the simulation.</summary>
    public class SendAvatarTransformMatrices : SendSingleDataCommand<SendAvatarTransformMatrices>
    {
        private AvatarBase[] avatars = new AvatarBase[0];
        private float[] avatarMatrixFloatArray = new float[0];
        private float[] sensorContainerMatrixFloatArray = new float[0];
        
        private Matrix4x4 matrix;

        /// <summary>
        /// The arrays are sized up front and rebuilt whenever an object is destroyed, so their
        /// lengths follow the avatar count.
        /// </summary>
        protected sealed override void Subscribe()
        {
            base.Subscribe();
            
            // Initialize the arrays
            ResizeAndCache();
            
            // Track when an object is destroyed
            DestroyObject.onDestroy += ResizeAndCache;
            // Unsubscribes before scenes unload, so the avatar references cached from the old
            // scene are not used.
            Singleton<RALSADEXScenesManager>.Instance.onEarlyUnloadScenes += Unsubscribe;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            Singleton<RALSADEXScenesManager>.Instance.onEarlyUnloadScenes -= Unsubscribe;
            DestroyObject.onDestroy -= ResizeAndCache;
        }

        /// <summary>
        /// Resizes the output array and pre-caches stuff for performance purposes.
        /// </summary>
        private void ResizeAndCache()
        {
            // Each avatar takes 16 floats in each array, one full 4x4 matrix.
            avatars = SimulationManager.Instance.sceneRoot.avatars.Values.ToArray();
            avatarMatrixFloatArray = new float[avatars.Length * 16];
            sensorContainerMatrixFloatArray = new float[avatars.Length * 16];
        }

        /// <summary>Serializes the transform matrix of each avatar</summary>
        protected override void GetData(FlatBufferBuilder fbb)
        {
            // Populate the avatar IDs.
            var avatarIds = new StringOffset[avatars.Length];
            var index = 0;
            // Add the transform matrix of each avatar.
            for (var i = 0; i < avatars.Length; i++)
            {
                // Get the avatar's transform matrix.
                matrix = avatars[i].transform.localToWorldMatrix;
                // Append the matrix.
                for (var j = 0; j < 16; j++)
                    avatarMatrixFloatArray[index + j] = matrix[j];
                // Get the sensor container's transform matrix.
                avatars[i].ImageSensor.transform.parent = null;
                matrix = avatars[i].ImageSensor.transform.localToWorldMatrix;
                // Append the matrix.
                for (int j = 0; j < 16; j++)
                    sensorContainerMatrixFloatArray[index + j] = matrix[j];
                // Reattach the sensor container.
                avatars[i].ImageSensor.transform.parent = avatars[i].transform;
                avatarIds[i] = fbb.CreateString(avatars[i].id);
                // The write offset moves forward one matrix, 16 floats, for each avatar.
                index += 4 * 4;
            }

            // Serialize.
            AvatarTransformMatrices.FinishAvatarTransformMatricesBuffer(fbb,
                AvatarTransformMatrices.CreateAvatarTransformMatrices(fbb, 
                    AvatarTransformMatrices.CreateAvatarIdsVector(fbb, avatarIds),
                    AvatarTransformMatrices.CreateAvatarMatricesVectorBlock(fbb, avatarMatrixFloatArray),
                    AvatarTransformMatrices.CreateSensorContainerMatricesVectorBlock(fbb, sensorContainerMatrixFloatArray)));
        }
    }
}
