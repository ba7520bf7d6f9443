/*
 * Cache entry for one robot joint. It stores its ArticulationBody, a buffer sized to the joint's
 * degrees of freedom, the drive axis and the ID of the robot that owns it.
 */
using UnityEngine;

namespace RALSADEX.Robotics
{
    public class CachedArticulationBody : CachedObject
    {
        public readonly ArticulationBody articulationBody;
        public readonly float[] dof;
        public readonly DriveAxis axis;
        public readonly int robotID;

        public CachedArticulationBody(int robotID, GameObject go, int id) : base(go, id, "robot")
        {
            this.robotID = robotID;
            articulationBody = go.GetComponent<ArticulationBody>();
            dof = new float[articulationBody.jointPosition.dofCount];
            // Uses the axis from an ExpectedDriveAxis component when the GameObject has one, and x
            // otherwise.
            var expectedDriveAxis = go.GetComponent<ExpectedDriveAxis>();
            if (expectedDriveAxis != null)
                axis = expectedDriveAxis.axis;
            else
                axis = DriveAxis.x;
        }
    }
}
