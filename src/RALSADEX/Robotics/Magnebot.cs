/*
 * Puts a Magnebot into its starting setup when Init is called. It moves the root center of mass to
 * the origin, sets the torso and both elbows to fixed joint positions, subscribes both magnets to
 * physics steps, and gives every collider under the body one shared material.
 */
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

        private ArticulationBody articulationBody;

        public void Init()
        {
            articulationBody = GetComponent<ArticulationBody>();
            articulationBody.centerOfMass = Vector3.zero;

            // jointPosition is an ArticulationReducedSpace struct, so it is read, edited and
            // assigned back; editing it without the assignment would have no effect.
            var jointPosition = torso.jointPosition;
            jointPosition[0] = 0.5790024f;
            torso.jointPosition = jointPosition;

            jointPosition = elbowLeft.jointPosition;
            jointPosition[0] = 1.5707964f;
            elbowLeft.jointPosition = jointPosition;

            jointPosition = elbowRight.jointPosition;
            jointPosition[0] = 1.5707964f;
            elbowRight.jointPosition = jointPosition;

            magnetLeft.Init();
            magnetRight.Init();

            // One material instance is shared by every collider under the root, the magnets'
            // colliders included.
            var physicsMaterial = new PhysicMaterial("magnebot");
            physicsMaterial.dynamicFriction = 0.3f;
            physicsMaterial.staticFriction = 0.3f;
            physicsMaterial.bounciness = 0.7f;
            var colliders = articulationBody.GetComponentsInChildren<Collider>();
            foreach (var c in colliders)
                c.sharedMaterial = physicsMaterial;
        }
    }
}
