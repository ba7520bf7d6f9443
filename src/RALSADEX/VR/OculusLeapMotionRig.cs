/*
 * A Leap Motion rig with no behaviour beyond LeapMotionRig's grasp tracking.
 */
using Leap.Unity.Interaction.PhysicsHands;
using RALSADEX.Replicant;
using UnityEngine;

namespace RALSADEX.VR {
    public class OculusLeapMotionRig : LeapMotionRig {}
}
