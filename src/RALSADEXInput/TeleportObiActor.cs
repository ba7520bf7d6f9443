using UnityEngine;
using RALSADEX.Obi;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Changes the ObiActor's position.
    /// </summary>
    public class TeleportObiActor : ObiActorCommand<CachedObiActorBase>
    {
        /// <summary>
        /// Target teleport position in world space.
        /// </summary>
        public Vector3 position;

        /// <summary>
        /// Changes this ObiActor's position.
        /// </summary>
        protected override void DoType(CachedObiActorBase co)
        {
            // The transform is set directly, without any physics step.
            co.go.transform.position = position;
        }
    }
}
