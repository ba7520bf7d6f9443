using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Add a regular object to the scene.
    /// </summary>
    public class AddObject : AddModelCommand
    {
        /// <summary>
        /// The initial position of the object.
        /// </summary>

        public Vector3 position = Vector3.zero;

        /// <summary>
        /// The initial rotation of the object in world space.
        /// </summary>
        public Vector3 rotation = Vector3.zero;

        protected override void End(GameObject obj)
        {
            base.End(obj);

            // The base has already logged and finished on null, so there is nothing to place.
            if (obj == null)
                return;
            
            // World-space placement, applied after the base has cached the object and reparented
            // it.
            obj.transform.position = position;
            obj.transform.eulerAngles = rotation;
        }
    }
}
