/*
 * Sets the scene-wide ambient light multiplier.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class SetAmbientIntensity : Command
    {
        public float intensity = 1;

        public override void Do()
        {
            RenderSettings.ambientIntensity = intensity;
            isDone = true;
        }
    }
}
