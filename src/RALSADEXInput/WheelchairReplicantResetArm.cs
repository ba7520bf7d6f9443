using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// The Replicant moves its hand back to its initial hand target position.
    /// This component must be added to children of a WheelchairReplicant object.
    /// </summary>
    public class WheelchairReplicantResetArm : WheelchairReplicantReachForCommand
    {
        protected override Vector3 GetPosition()
        {
            // The initial targets are stored in wheelchair local space, so they follow the chair.
            return cr.go.transform.TransformPoint(arm == RALSADEX.Robotics.Arm.left ? cr.wheelchairReplicant.initialLeftHandTarget : cr.wheelchairReplicant.initialRightHandTarget);
        }
    }
}
