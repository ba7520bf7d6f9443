using UnityEngine;
using RALSADEX.Obi;

namespace RALSADEXInput
{
    /// <summary>
    /// Emission speed of the emitter in meters per second.
    /// </summary>
    public class SetObiFluidEmissionSpeed : ObiFluidCommand
    {
        /// <summary>
        /// The emission speed in meters per second.
        /// </summary>
        public float speed;
        /// <summary>
        /// Write the new value to the object.
        /// </summary>
        protected override void DoType(CachedObiFluid co)
        {
            // Speed is set on the emitter actor in meters per second.
            co.actor.speed = speed;
        }
    }
}
