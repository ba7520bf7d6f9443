// Stands in for Ultraleap Physics Hands: hands of jointed bones that note what they touch, and grasps read from those contacts.
using System.Collections.Generic;
using UnityEngine;

namespace Leap.Unity.Interaction.PhysicsHands
{
    public class PhysicsBone : MonoBehaviour
    {
        private readonly HashSet<Rigidbody> contacts = new HashSet<Rigidbody>();

        public HashSet<Rigidbody> ContactingObjects
        {
            get
            {
                contacts.RemoveWhere(r => r == null);
                return contacts;
            }
        }

        private void OnCollisionEnter(Collision collision)
        {
            var body = collision.collider != null ? collision.collider.attachedRigidbody : null;
            if (body != null) contacts.Add(body);
        }

        private void OnCollisionExit(Collision collision)
        {
            if (collision.collider != null) contacts.Remove(collision.collider.attachedRigidbody);
        }
    }

    public class PhysicsHand : MonoBehaviour
    {
        public class Hand
        {
            public PhysicsBone palmBone;
            // Five fingers of three joints, the thumb first; each finger's first joint is spherical, the others hinges.
            public PhysicsBone[] jointBones = new PhysicsBone[15];
            public ArticulationBody[] jointBodies = new ArticulationBody[15];
        }

        private Hand hand;

        // The hand's bones are made below it on first use, as the plug-in generates them, and found again after a copy.
        public Hand GetPhysicsHand()
        {
            if (hand != null && hand.palmBone != null) return hand;
            hand = new Hand { palmBone = Bone(transform, "Palm", Vector3.zero, new Vector3(0.08f, 0.02f, 0.09f), ArticulationJointType.FixedJoint) };
            for (int f = 0; f < 5; f++)
            {
                var parent = hand.palmBone.transform;
                for (int j = 0; j < 3; j++)
                {
                    var at = j == 0 ? new Vector3((f - 2) * 0.02f, 0f, 0.045f) : new Vector3(0f, 0f, 0.03f);
                    var bone = Bone(parent, "Finger" + f + "Joint" + j, at, new Vector3(0.016f, 0.016f, 0.03f),
                        j == 0 ? ArticulationJointType.SphericalJoint : ArticulationJointType.RevoluteJoint);
                    hand.jointBones[f * 3 + j] = bone;
                    hand.jointBodies[f * 3 + j] = bone.GetComponent<ArticulationBody>();
                    parent = bone.transform;
                }
            }
            return hand;
        }

        private static PhysicsBone Bone(Transform parent, string name, Vector3 at, Vector3 size, ArticulationJointType type)
        {
            var t = parent.Find(name);
            if (t == null)
            {
                t = new GameObject(name).transform;
                t.SetParent(parent, false);
                t.localPosition = at;
                t.gameObject.AddComponent<ArticulationBody>().jointType = type;
                var box = t.gameObject.AddComponent<BoxCollider>();
                box.size = size;
                box.center = new Vector3(0f, 0f, size.z * 0.5f);
                t.gameObject.AddComponent<PhysicsBone>();
            }
            return t.GetComponent<PhysicsBone>();
        }

        // A grasp: the thumb and another finger, or the thumb and the palm, touch the body.
        internal bool Grasps(Rigidbody rigid)
        {
            var h = GetPhysicsHand();
            bool thumb = false, other = h.palmBone.ContactingObjects.Contains(rigid);
            for (int i = 0; i < 15; i++)
                if (h.jointBones[i].ContactingObjects.Contains(rigid))
                {
                    if (i < 3) thumb = true;
                    else other = true;
                }
            return thumb && other;
        }
    }

    public class PhysicsProvider : MonoBehaviour
    {
        public bool IsGraspingObject(Rigidbody rigid, out PhysicsHand hand)
        {
            hand = null;
            if (rigid == null || rigid.GetComponent<PhysicsIgnoreHelpers>() != null) return false;
            foreach (var h in FindObjectsOfType<PhysicsHand>())
                if (h.Grasps(rigid))
                {
                    hand = h;
                    return true;
                }
            return false;
        }
    }

    // Marks an object that the hands' grasp helpers leave alone.
    public class PhysicsIgnoreHelpers : MonoBehaviour { }
}
