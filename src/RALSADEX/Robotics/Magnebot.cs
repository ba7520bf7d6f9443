using UnityEngine;

namespace RALSADEX.Robotics
{
    [RequireComponent(typeof(ArticulationBody))]
    public class Magnebot : MonoBehaviour
    {
        public Magnet magnetLeft;
        public Magnet magnetRight;

        public ArticulationBody torso;
        public ArticulationBody elbowLeft;
        public ArticulationBody elbowRight;
        public Transform top;
        public ArticulationBody[] wheels;

        private ArticulationBody a;

        /// <summary>
        /// Sets the starting joint angles, sets up both magnets and gives every child collider one
        /// shared material.
        /// </summary>
        public void Init()
        {
            a = GetComponent<ArticulationBody>();
            a.centerOfMass = Vector3.zero;

            var x = torso.jointPosition;
            x[0] = 0.5790024f;
            torso.jointPosition = x;

            x = elbowLeft.jointPosition;
            // π/2 radians, a right angle at the elbow.
            x[0] = 1.5707964f;
            elbowLeft.jointPosition = x;

            x = elbowRight.jointPosition;
            x[0] = 1.5707964f;
            elbowRight.jointPosition = x;

            magnetLeft.Init();
            magnetRight.Init();

            var physicsMaterial = new PhysicMaterial("magnebot");
            physicsMaterial.dynamicFriction = 0.3f;
            physicsMaterial.staticFriction = 0.3f;
            physicsMaterial.bounciness = 0.7f;
            var colliders = a.GetComponentsInChildren<Collider>();
            foreach (var c in colliders)
                c.sharedMaterial = physicsMaterial;
        }
    }
}
