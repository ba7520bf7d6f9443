/*
 * Removes the object's FixedJoint once the joint no longer has a connected body, checking on every
 * StepPhysics.onStep and NetworkManager.onSimulatePhysics event while enabled.
 */
using UnityEngine;
using RALSADEXInput;

namespace RALSADEX
{
    public class HeldByMittenListener : MonoBehaviour
    {
        private FixedJoint joint;
        private FixedJoint Joint
        {
            get
            {
                // A destroyed joint compares equal to null under Unity's null check, so the getter
                // then asks GetComponent again.
                if (joint == null)
                {
                    joint = GetComponent<FixedJoint>();
                }
                return joint;
            }
        }

        private void OnEnable()
        {
            StepPhysics.onStep += OnSimulatePhysics;
            NetworkManager.onSimulatePhysics += OnSimulatePhysics;
        }

        private void OnDisable()
        {
            if (this != null)
            {
                StepPhysics.onStep -= OnSimulatePhysics;
                NetworkManager.onSimulatePhysics -= OnSimulatePhysics;
            }
        }

        private void OnDestroy()
        {
            if (this != null)
            {
                StepPhysics.onStep -= OnSimulatePhysics;
                NetworkManager.onSimulatePhysics -= OnSimulatePhysics;
            }
        }

        private void OnSimulatePhysics()
        {
            // A missing joint is skipped, and a joint whose connected body was destroyed or unset
            // is removed.
            if (Joint != null && Joint.connectedBody == null)
            {
                Destroy(Joint);
            }
        }
    }
}
