/*
 * Serialises the active VR rig's pose into one VRRig buffer: the rig root's forward, position and
 * rotation, the pose of each hand and of the head, and the lists of what each hand is holding. The
 * base class supplies the builder and sends the result.
 */
using UnityEngine;
using FlatBuffers;
using RALSADEX;
using RALSADEX.VR;

namespace RALSADEXInput
{
    public class SendVrRig : SendSingleDataCommand<SendVrRig>
    {
        protected override void GetData(FlatBufferBuilder fbb)
        {
            // Without an active rig an error is logged and nothing is written to the builder.
            if (Singleton<VRManager>.Instance.activeVRRig == null)
            {
                SendLogMessages.LogError("No VR rig found", GetType());
                return;
            }
            // The two held lists are built before StartVRRig because a FlatBuffers vector cannot
            // be created while a table is open; only their offsets are stored in the table later.
            VectorOffset heldLeftOffset = FBOutput.VRRig.CreateHeldLeftVector(fbb, Singleton<VRManager>.Instance.activeVRRig.graspedByLeftHand.ToArray());
            VectorOffset heldRightOffset = FBOutput.VRRig.CreateHeldRightVector(fbb, Singleton<VRManager>.Instance.activeVRRig.graspedByRightHand.ToArray());
            FBOutput.VRRig.StartVRRig(fbb);
            // Vector3 and Quaternion are FlatBuffers structs, so each is built inline right before
            // the Add call that stores it.
            FBOutput.VRRig.AddForward(fbb, FBOutput.Vector3.CreateVector3(fbb, Singleton<VRManager>.Instance.activeVRRig.transform.forward.x, Singleton<VRManager>.Instance.activeVRRig.transform.forward.y, Singleton<VRManager>.Instance.activeVRRig.transform.forward.z));
            FBOutput.VRRig.AddPosition(fbb, FBOutput.Vector3.CreateVector3(fbb, Singleton<VRManager>.Instance.activeVRRig.transform.position.x, Singleton<VRManager>.Instance.activeVRRig.transform.position.y, Singleton<VRManager>.Instance.activeVRRig.transform.position.z));
            // The rotation goes out as raw quaternion components in x, y, z, w order.
            FBOutput.VRRig.AddRotation(fbb, FBOutput.Quaternion.CreateQuaternion(fbb, Singleton<VRManager>.Instance.activeVRRig.transform.rotation.x, Singleton<VRManager>.Instance.activeVRRig.transform.rotation.y, Singleton<VRManager>.Instance.activeVRRig.transform.rotation.z, Singleton<VRManager>.Instance.activeVRRig.transform.rotation.w));
            // Each SimpleTransform packs ten floats: position xyz, rotation xyzw and forward xyz,
            // all in world space.
            FBOutput.VRRig.AddLeftHand(fbb, FBOutput.SimpleTransform.CreateSimpleTransform(fbb, Singleton<VRManager>.Instance.activeVRRig.leftHand.transform.position.x, Singleton<VRManager>.Instance.activeVRRig.leftHand.transform.position.y, Singleton<VRManager>.Instance.activeVRRig.leftHand.transform.position.z,
                                                                                         Singleton<VRManager>.Instance.activeVRRig.leftHand.transform.rotation.x, Singleton<VRManager>.Instance.activeVRRig.leftHand.transform.rotation.y, Singleton<VRManager>.Instance.activeVRRig.leftHand.transform.rotation.z, Singleton<VRManager>.Instance.activeVRRig.leftHand.transform.rotation.w,
                                                                                         Singleton<VRManager>.Instance.activeVRRig.leftHand.transform.forward.x, Singleton<VRManager>.Instance.activeVRRig.leftHand.transform.forward.y, Singleton<VRManager>.Instance.activeVRRig.leftHand.transform.forward.z));
            FBOutput.VRRig.AddRightHand(fbb, FBOutput.SimpleTransform.CreateSimpleTransform(fbb, Singleton<VRManager>.Instance.activeVRRig.rightHand.transform.position.x, Singleton<VRManager>.Instance.activeVRRig.rightHand.transform.position.y, Singleton<VRManager>.Instance.activeVRRig.rightHand.transform.position.z,
                                                                                         Singleton<VRManager>.Instance.activeVRRig.rightHand.transform.rotation.x, Singleton<VRManager>.Instance.activeVRRig.rightHand.transform.rotation.y, Singleton<VRManager>.Instance.activeVRRig.rightHand.transform.rotation.z, Singleton<VRManager>.Instance.activeVRRig.rightHand.transform.rotation.w,
                                                                                         Singleton<VRManager>.Instance.activeVRRig.rightHand.transform.forward.x, Singleton<VRManager>.Instance.activeVRRig.rightHand.transform.forward.y, Singleton<VRManager>.Instance.activeVRRig.rightHand.transform.forward.z));
            FBOutput.VRRig.AddHead(fbb, FBOutput.SimpleTransform.CreateSimpleTransform(fbb, Singleton<VRManager>.Instance.activeVRRig.head.transform.position.x, Singleton<VRManager>.Instance.activeVRRig.head.transform.position.y, Singleton<VRManager>.Instance.activeVRRig.head.transform.position.z,
                                                                                         Singleton<VRManager>.Instance.activeVRRig.head.transform.rotation.x, Singleton<VRManager>.Instance.activeVRRig.head.transform.rotation.y, Singleton<VRManager>.Instance.activeVRRig.head.transform.rotation.z, Singleton<VRManager>.Instance.activeVRRig.head.transform.rotation.w,
                                                                                         Singleton<VRManager>.Instance.activeVRRig.head.transform.forward.x, Singleton<VRManager>.Instance.activeVRRig.head.transform.forward.y, Singleton<VRManager>.Instance.activeVRRig.head.transform.forward.z));
            // Adds the held-list offsets created before the table was opened.
            FBOutput.VRRig.AddHeldLeft(fbb, heldLeftOffset);
            FBOutput.VRRig.AddHeldRight(fbb, heldRightOffset);
            // Finishing the buffer makes it readable; after this line the builder holds the
            // complete VRRig message.
            FBOutput.VRRig.FinishVRRigBuffer(fbb, FBOutput.VRRig.EndVRRig(fbb));
        }
    }
}
