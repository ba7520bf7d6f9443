/*
 * Passes a shadow strength value to the light manager's SetLights.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class SetShadowStrength : Command
    {
        public float strength = .582f;

        public override void Do()
        {
            RALSADEX.Singleton<RALSADEX.LightManager>.Instance.SetLights(strength);
            isDone = true;
        }
    }
}
