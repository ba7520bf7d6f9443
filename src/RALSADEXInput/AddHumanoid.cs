/*
 * Adds a plain humanoid, with no extra setup beyond the shared humanoid command.
 */
using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    public class AddHumanoid : AddHumanoidCommand<CachedHumanoid>
    {
        protected override void EndHumanoid(GameObject obj)
        { }
    }
}
