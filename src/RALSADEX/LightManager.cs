/*
 * Manages scene lights after Initialize has found them all and split the directional and point
 * lights. It records each directional light's starting rotation so the light can be reset later.
 * Per-light methods address directional lights by their index in the order FindObjectsOfType
 * returned at Initialize. Each one checks the index first and logs an error instead of acting.
 * SendLights writes all directional and point lights into the caller's FlatBufferBuilder. Until
 * Initialize runs, the directional and point arrays are null, so these methods only log errors.
 */
using FlatBuffers;
using FBOutput;
using System.Linq;
using UnityEngine;


namespace RALSADEX
{
	public class LightManager : Singleton<LightManager>
	{
		const float SHADOW_BIAS = -0.070f;
		public const float SHADOW_STRENGTH = 0.582f;

        /// <summary>
        /// Starts empty so SetLights before Initialize changes nothing.
        /// </summary>
        private Light[] lights = new Light[0];
        private Light[] directionalLights;
        private Light[] pointLights;
        /// <summary>
        /// Parallel to directionalLights: entry i is the rotation light i had at Initialize.
        /// </summary>
        private UnityEngine.Quaternion[] defaultDirectionalLightRotations;

        public void Initialize()
		{
            lights = FindObjectsOfType<Light>();
			directionalLights = lights.Where(li => li.type == LightType.Directional).ToArray();
			pointLights = lights.Where(li => li.type == LightType.Point).ToArray();

			bool directionalLightExists = directionalLights.Length != 0;
			defaultDirectionalLightRotations = directionalLights.Select(li => li.transform.rotation).ToArray();

            if(!directionalLightExists)
                RALSADEXInput.SendLogMessages.LogWarning("There's no directional light in the scene.", GetType());
		}

		/// <summary>
		/// Applies to every light found, including types that are neither directional nor point;
		/// only the strength is configurable, the other shadow settings are fixed.
		/// </summary>
		public void SetLights(float shadowStrength = SHADOW_STRENGTH)
		{
			foreach (Light light in lights)
			{
				light.shadowStrength = shadowStrength;
				light.shadowBias = SHADOW_BIAS;
				light.shadowNormalBias = 0.4f;
				light.shadowNearPlane = 0.2f;
			}
		}

        /// <summary>
        /// Static and independent of Initialize: it queries the scene on each call and toggles each
        /// probe's whole GameObject.
        /// </summary>
        public static void SetReflectionProbes(bool enable)
        {
            foreach (ReflectionProbe probe in FindObjectsOfType<ReflectionProbe>())
                probe.gameObject.SetActive(enable);
        }

        public void ResetDirectionalLightRotation(int i)
        {
            if (!IsValidDirectionalLight(i))
                return;

            directionalLights[i].transform.rotation = defaultDirectionalLightRotations[i];
        }

		public void RotateDirectionalLightBy(int i, float angle, Utils.Axis axis)
        {
            if (!IsValidDirectionalLight(i))
                return;

            directionalLights[i].transform.RotateBy(axis, angle);
		}

		public void AdjustDirectionalLightIntensityBy(int i, float intensity)
        {
            if (!IsValidDirectionalLight(i))
                return;

            // Additive and unclamped here: an intensity of 1.0 adjusted by -0.5 becomes 0.5.
            directionalLights[i].intensity += intensity;
		}

        public void SetDirectionalLightColor(int i, UnityEngine.Color color)
        {
            if (!IsValidDirectionalLight(i))
                return;

            directionalLights[i].color = color;
        }

		public void AdjustPointLightsIntensityBy(float intensity)
		{
			// Every point light receives the same additive change.
			for(int i = 0; i < pointLights.Length; i++)
				pointLights[i].intensity += intensity;
		}

		public void SendLights(ref FlatBufferBuilder fbb)
		{
            if ((directionalLights == null) || (pointLights == null))
            {
                RALSADEXInput.SendLogMessages.LogError("The scene hasn't been initialized and there are no lights yet.", GetType());
                return;
            }

            Lights.StartDirectionalLightsVector(fbb, directionalLights.Length);
            Offset<DirectionalLight>[] directionalLtOffsets = new Offset<DirectionalLight>[directionalLights.Length];
            Offset<PointLight>[] pointLtOffsets = new Offset<PointLight>[pointLights.Length];

            for (int i = 0; i < directionalLights.Length; i++)
            {
                DirectionalLight.StartDirectionalLight(fbb);
                // Channels are scaled to 0–255 and truncated, for example 0.5 becomes 127.
                DirectionalLight.AddColor(fbb, FBOutput.Color.CreateColor(fbb, (int)(directionalLights[i].color.r * 255), (int)(directionalLights[i].color.g * 255), (int)(directionalLights[i].color.b * 255)));
                DirectionalLight.AddRotation(fbb, FBOutput.Quaternion.CreateQuaternion(fbb, directionalLights[i].transform.rotation.x, directionalLights[i].transform.rotation.y, directionalLights[i].transform.rotation.z, directionalLights[i].transform.rotation.w));
                DirectionalLight.AddIntensity(fbb, directionalLights[i].intensity);
                directionalLtOffsets[i] = DirectionalLight.EndDirectionalLight(fbb);
            }

            for (int i = 0; i < pointLights.Length; i++)
            {
                PointLight.StartPointLight(fbb);
                PointLight.AddColor(fbb, FBOutput.Color.CreateColor(fbb, (int)(pointLights[i].color.r * 255), (int)(pointLights[i].color.g * 255), (int)(pointLights[i].color.b * 255)));
                PointLight.AddPosition(fbb, FBOutput.Vector3.CreateVector3(fbb, pointLights[i].transform.position.x, pointLights[i].transform.position.y, pointLights[i].transform.position.z));
                PointLight.AddIntensity(fbb, pointLights[i].intensity);
                PointLight.AddRange(fbb, pointLights[i].range);
                pointLtOffsets[i] = PointLight.EndPointLight(fbb);
            }
            // Finishes the buffer in the caller's builder; the caller extracts the bytes.
            Lights.FinishLightsBuffer(fbb, Lights.CreateLights(fbb, Lights.CreateDirectionalLightsVector(fbb, directionalLtOffsets), Lights.CreatePointLightsVector(fbb, pointLtOffsets)));
        }

        private bool IsValidDirectionalLight(int i)
        {
            if ((directionalLights == null))
            {
                RALSADEXInput.SendLogMessages.LogError("The scene hasn't been initialized and there are no directional lights yet.", GetType());
                return false;
            }
            // Valid indices run from 0 to directionalLights.Length - 1.
            if (i < 0 || i >= directionalLights.Length)
            {
                RALSADEXInput.SendLogMessages.LogError("Invalid directional light index: " + i, GetType());
                return false;
            }
            return true;
        }
    }
}
