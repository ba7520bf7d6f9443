// Stands in for the Obi plug-in: particle and fluid renderers and their settings (the stand-in's renders are blank images).
using UnityEngine;

namespace Obi
{
    public static class FluidRenderingUtils
    {
        public struct FluidRendererSettings
        {
            public bool particleZWrite;
            public float thicknessCutoff, blurRadius, smoothness, metalness, ambientMultiplier, reflection, transparency, absorption, refraction;
            public int thicknessDownsample, surfaceDownsample, refractionDownsample, foamDownsample;
        }
    }

    public class ObiFluidRenderer : MonoBehaviour
    {
        public ObiParticleRenderer[] particleRenderers = new ObiParticleRenderer[0];
        public FluidRenderingUtils.FluidRendererSettings settings;
    }

    public class ObiParticleRenderer : MonoBehaviour
    {
        public Shader shader;
        public Color particleColor = Color.white;
        public float radiusScale = 1;
        public bool render = true;
    }
}
