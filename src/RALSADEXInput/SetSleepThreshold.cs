using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    /**
     * Sets Physics.sleepThreshold which defines the potential energy an object must have if it is to be sleeping.
     * This potential energy is measured in joules (kg*m^2/sec^2) assumedly at 1 unit of distance from the origin.
     */
    public class SetSleepThreshold : Command
    {
        public override void Do()
        {
            Physics.sleepThreshold = sleep_threshold;
            isDone = true;
        }

        /// <summary>
        /// Matches the engine default, so sending the command without a value restores the default.
        /// </summary>
        public float sleep_threshold = 0.005f;  // Unity Default
    }
}
