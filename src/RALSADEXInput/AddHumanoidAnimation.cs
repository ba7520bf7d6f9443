/*
 * Marks an animation clip command done without cloning or changing the clip; the clip is returned
 * straight from the asset-bundle cache.
 */
using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    public class AddHumanoidAnimation : AddObjectCommand<AnimationClip>
    {
        protected override void End(AnimationClip clip)
        {
            isDone = true;
        }

        protected override AnimationClip Instanitate()
        {
            return AssetBundleCommand<AnimationClip>.cache[name].obj;
        }

        protected override void InitObject()
        { }
    }
}
