using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Add a primitive shape from the resources folder and cache it as an object.
    /// </summary>
    public class LoadPrimitiveFromResources : Command
    {
        /// <summary>
        /// The primitive shapes in the resources folder.
        /// </summary>
        public enum PrimitiveType
        {
            cube,
            sphere,
            cylinder,
            capsule
        }

        private const string PATH = "primitives/";

        public int id;
        public PrimitiveType primitive_type;
        public Vector3 position;
        // Euler angles.
        public Vector3 rotation;

        public override void Do()
        {
            GameObject go = Object.Instantiate(Resources.Load<GameObject>(PATH + primitive_type), position, Quaternion.Euler(rotation));
            go.name = primitive_type.ToString();
            SimulationManager.Instance.sceneRoot.CachePrimitive(go, id, primitive_type);
            isDone = true;
        }
    }
}
