/*
 * Sets the attached articulation body's center of mass to a configured value once, in Awake.
 */
using UnityEngine;

namespace RALSADEX.Robotics
{
    [RequireComponent(typeof(ArticulationBody))]
    public class CenterOfMass : MonoBehaviour
    {
        public Vector3 centerOfMass = Vector3.zero;

        private void Awake()
        {
            GetComponent<ArticulationBody>().centerOfMass = centerOfMass;
        }
    }
}
