using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Adds a replicant humanoid, with no extra setup beyond the shared humanoid command.
    /// </summary>
    public class AddReplicant : AddHumanoidCommand<CachedReplicant>
    {
        protected override void EndHumanoid(GameObject obj)
        { }
    }
}
