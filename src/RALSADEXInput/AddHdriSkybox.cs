/*
 * Takes a cached asset-bundle material, switches it to the cubemap skybox shader and installs it
 * as the scene skybox. It then sets exposure, rotation and the sun light, and refreshes global
 * illumination.
 */
using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    public class AddHdriSkybox : AddObjectCommand<Material>
    {
        public float exposure;
        public float initial_skybox_rotation;
        public float sun_elevation;
        public float sun_initial_angle;
        public float sun_intensity;

        protected override Material Instanitate()
        {
            // Returns the cached material itself rather than a copy, so the shader and property
            // changes below alter the cached asset.
            return AssetBundleCommand<Material>.cache[name].obj;
        }

        protected override void InitObject()
        {
            obj.shader = Shader.Find("Skybox/Cubemap");
        }

        protected override void End(Material obj)
        {
            RenderSettings.skybox = obj;
            RenderSettings.skybox.SetFloat("_Exposure", exposure);
            // Clamps rotation to 0–360: -30 becomes 0 and 400 becomes 360.
            RenderSettings.skybox.SetFloat("_Rotation", Mathf.Min(Mathf.Max(initial_skybox_rotation, 0), 360));
            RenderSettings.sun.transform.eulerAngles = new Vector3(sun_elevation, sun_initial_angle, RenderSettings.sun.transform.eulerAngles.z);
            RenderSettings.sun.intensity = sun_intensity;

            DynamicGI.UpdateEnvironment();

            isDone = true;
        }
    }
}
