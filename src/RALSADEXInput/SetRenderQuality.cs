/*
 * Switches to the quality level with this index.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class SetRenderQuality : Command
    {
        public int render_quality = 5;

        public override void Do()
        {
            QualitySettings.SetQualityLevel(render_quality);
            isDone = true;
        }
    }
}
