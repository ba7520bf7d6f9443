using UnityEngine;
using RALSADEX.Obi;

namespace RALSADEXInput
{
    /// <summary>
    /// Rotate an ObiActor.
    /// This object will be rotated to a certain rotation.
    /// </summary>
    public class RotateObiActorTo : ObiActorCommand<CachedObiActorBase>
    {
        /// <summary>
        /// The Quaternion angle to rotate to.
        /// </summary>
        public Quaternion rotation;

        /// <summary>
        /// The rotation is absolute and replaces the current world rotation.
        /// </summary>
        protected override void DoType(CachedObiActorBase co)
        {
            co.go.transform.rotation = rotation;
        }
    }
}
