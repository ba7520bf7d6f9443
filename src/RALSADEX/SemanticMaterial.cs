using UnityEngine;

namespace RALSADEX
{
    /// <summary>
    /// Marks an object made of several GameObjects, such as a wall; it listens for collisions on
    /// each of its colliders under the object's ID.
    /// </summary>
    public class SemanticMaterial : MonoBehaviour
    {
        public void Init(int id, bool enter, bool stay, bool exit, int collisionTypes)
        {
            foreach (Collider c in GetComponentsInChildren<Collider>())
            {
                c.gameObject.GetOrAddComponent<CollisionListener>().Init(id, enter, stay, exit, collisionTypes);
            }
        }
    }
}
