using RALSADEX.NonPhysics;
using UnityEngine;

namespace RALSADEXInput
{
    public class AddVisualEffect : AddObjectCommand<GameObject>
    {
        /// <summary>
        /// The ID.
        /// </summary>
        public int id;
        /// <summary>
        /// The initial position of the object.
        /// </summary>

        public Vector3 position = Vector3.zero;

        /// <summary>
        /// The initial rotation of the object in world space.
        /// </summary>
        public Vector3 rotation = Vector3.zero;

        protected override GameObject Instanitate()
        {
            return UnityEngine.Object.Instantiate(cache[name].obj);
        }

        protected override void InitObject()
        {
        }

        /// <summary>
        /// Null means the download or load failed, so log it and finish.
        /// </summary>
        protected override void End(GameObject obj)
        {
            if (obj == null)
            {
                SendLogMessages.LogError("Tried to create null object.", GetType());
                isDone = true;
                return;
            }

            obj.transform.position = position;
            obj.transform.eulerAngles = rotation;

            // Registered by ID with the non-physics registry only. The effect is neither cached in
            // the scene root nor reparented.
            NonPhysicsObject<VisualEffectObject, Transform>.Add(id, obj.transform);

            isDone = true;
        }
    }
}
