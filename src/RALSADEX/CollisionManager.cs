/*
 * Keeps one shared set of object pairs and collision states reported since the last received data,
 * which the collision sub-listeners use to queue each collision only once. The set is emptied
 * whenever NetworkManager.onGotData fires while the manager is enabled.
 */
using UnityEngine;
using NetMQ;
using System.Collections.Generic;

namespace RALSADEX
{
    public struct CollisionMetaData : System.IEquatable<CollisionMetaData>
    {
        public int colliderID;
        public int collideeID;
        public FBOutput.CollisionState state;
        public bool Equals(CollisionMetaData other)
        {
            return ((colliderID == other.colliderID && collideeID == other.collideeID) ||
                    (collideeID == other.colliderID && colliderID == other.collideeID)) && state == other.state;
        }
    }

    public struct CollisionMetaDataComparer : IEqualityComparer<CollisionMetaData>
    {
        public bool Equals(CollisionMetaData a, CollisionMetaData b)
        {
            return a.Equals(b);
        }

        public int GetHashCode(CollisionMetaData o)
        {
            // XOR makes the hash independent of which id is which, matching the symmetric Equals:
            // ids 3 and 5 give 3 ^ 5 = 6, so either order hashes to 186 plus the state value.
            return (o.colliderID ^ o.collideeID) * 31 + (int)o.state;
        }
    }

    public class CollisionManager : Singleton<CollisionManager>
    {
        public HashSet<CollisionMetaData> collisions = new HashSet<CollisionMetaData>(new CollisionMetaDataComparer());

        private void OnEnable()
        {
            NetworkManager.onGotData += GotData;
        }

        protected override void OnDisable()
        {
            NetworkManager.onGotData -= GotData;
            base.OnDisable();
        }

        private void GotData()
        {
            collisions.Clear();
        }
    }
}
