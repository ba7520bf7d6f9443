// Stands in for the engine: what a contact or a cast reports.
using System;

namespace UnityEngine
{
    public struct ContactPoint
    {
        internal Vector3 m_Point, m_Normal;

        public Vector3 point => m_Point;
        public Vector3 normal => m_Normal;
    }

    public class Collision
    {
        internal Collider m_Collider;
        internal ContactPoint[] m_Contacts = Array.Empty<ContactPoint>();
        internal Vector3 m_Impulse, m_RelativeVelocity;

        public Collider collider => m_Collider;
        /// <summary>
        /// The same array comes back on every read, whereas Unity's contacts allocates a new array
        /// each time.
        /// </summary>
        public ContactPoint[] contacts => m_Contacts;
        public int contactCount => m_Contacts.Length;
        public Vector3 impulse => m_Impulse;
        public Vector3 relativeVelocity => m_RelativeVelocity;
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal float m_Distance;

        public Collider collider => m_Collider;
        public Vector3 normal { get; set; }
        public Vector3 point { get; set; }
        public Rigidbody rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;
    }
}
