/*
 * Names the drive axis that CachedArticulationBody records for this GameObject's joint.
 */
using UnityEngine;

namespace RALSADEX.Robotics
{
    public class ExpectedDriveAxis: MonoBehaviour
    {
        public DriveAxis axis;
    }
}
