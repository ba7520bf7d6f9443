// Stands in for Auto Hand: hands that grab grabbables, which then follow them, with grab and release events, and a teleporter.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Autohand
{
    public class Grabbable : MonoBehaviour { }

    public class HandGrabEvent : UnityEvent<Hand, Grabbable> { }

    public class Hand : MonoBehaviour
    {
        public bool left;
        private Grabbable held;
        private Vector3 offset;
        private Quaternion turn;

        public Grabbable holding => held;

        // A grip, as a player's controller would make it; a test calls it.
        public void Grab(Grabbable grabbable)
        {
            Release();
            held = grabbable;
            offset = transform.InverseTransformPoint(grabbable.transform.position);
            turn = Quaternion.Inverse(transform.rotation) * grabbable.transform.rotation;
            foreach (var e in Events()) e.OnGrab.Invoke(this, grabbable);
        }

        public void Release()
        {
            if (held == null) return;
            var grabbable = held;
            held = null;
            foreach (var e in Events()) e.OnRelease.Invoke(this, grabbable);
        }

        private void FixedUpdate()
        {
            if (held == null) return;
            held.transform.SetPositionAndRotation(transform.TransformPoint(offset), transform.rotation * turn);
            var body = held.GetComponent<Rigidbody>();
            if (body != null && !body.isKinematic) body.velocity = body.angularVelocity = Vector3.zero;
        }

        // The event components that listen to this hand: those that name it, or sit on its object.
        private List<HandPublicEvents> Events()
        {
            var list = new List<HandPublicEvents>();
            foreach (var e in FindObjectsOfType<HandPublicEvents>())
                if (e.hand == this || (e.hand == null && e.gameObject == gameObject)) list.Add(e);
            return list;
        }
    }

    public class HandPublicEvents : MonoBehaviour
    {
        public Hand hand;
        public HandGrabEvent OnGrab = new HandGrabEvent();
        public HandGrabEvent OnRelease = new HandGrabEvent();
    }

    public class Teleporter : MonoBehaviour
    {
        // What moves: the player's body, or else the teleporter's own object.
        public GameObject teleportObject;

        public void Teleport(Vector3 position) => (teleportObject != null ? teleportObject.transform : transform).position = position;
    }
}
