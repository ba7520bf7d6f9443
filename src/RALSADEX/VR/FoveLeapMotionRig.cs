/*
 * Adds FOVE eye tracking to the Leap Motion rig and writes one gaze sample per call into a
 * FlatBuffers message. Init configures the headset interface after the base rig is set up,
 * requests the eye-tracking capabilities, and tares orientation and position. SendFove fills
 * reusable field arrays: three direction floats per gaze ray, one raycast per ray for hit flags,
 * hit positions and cached object ids, and one byte per eye state. It then writes all of these,
 * together with the combined gaze depth and the calibration flag.
 */
using Fove.Unity;
using UnityEngine;
using Leap.Unity.Interaction;
using FBOutput;
using Vector3 = UnityEngine.Vector3;

namespace RALSADEX.VR
{
    public class FoveLeapMotionRig : LeapMotionRig
    {
        FoveInterface foveInterface;
        /// <summary>
        /// Nine floats hold x, y and z for each ray: left at 0, right at 3 and combined at 6.
        /// </summary>
        private readonly float[] directions = new float[9];
        /// <summary>
        /// There is one code per eye, left then right, as mapped by GetEyeState.
        /// </summary>
        private readonly byte[] eyeStates = new byte[2];

        /// <summary>
        /// Entries are indexed 0 for left, 1 for right and 2 for combined, matching the index
        /// passed to SetRaycastEyeData.
        /// </summary>
        bool[] hits = new bool[3];
        bool[] objectHits = new bool[3];
        int[] objectIds = new int[3];
        /// <summary>
        /// There are three floats per ray in the same left, right, combined order. A ray's slots
        /// are written only when that ray hits something.
        /// </summary>
        private readonly float[] hitPositions = new float[9];
        /// <summary>
        /// This is the distance from the combined ray's origin to its hit point. It is assigned
        /// only when the combined raycast hits.
        /// </summary>
        float gaze_depth;

        public override void Init()
        {
            // The base setup runs before the headset is configured; it builds the hand array and
            // subscribes the grasp check to physics steps.
            base.Init();
            //Find the Fove interface and set the parameters to work with RALSADEX
            foveInterface = GetComponentInChildren<FoveInterface>();
            foveInterface.Camera.enabled = true; ;
            foveInterface.fetchGaze = true;
            foveInterface.fetchOrientation = true;
            foveInterface.poseType = FoveInterface.PlayerPose.Sitting;            
            foveInterface.RegisterCameraObject();
            foveInterface.TimewarpDisabled = false;
            FoveManager.RegisterCapabilities(
                Fove.ClientCapabilities.EyeTracking |
                Fove.ClientCapabilities.GazeDepth |
                Fove.ClientCapabilities.PupilRadius |
                Fove.ClientCapabilities.GazedObjectDetection |
                Fove.ClientCapabilities.EyeTorsion
            );
            // Taring after the camera is registered makes the current head pose the zero
            // reference.
            FoveManager.TareOrientation();
            FoveManager.TarePosition();
            return;
        }

        /// <summary>
        /// The buffer is finished inside this method, so the caller reads the message bytes from
        /// fbb afterwards.
        /// </summary>
        public void SendFove(Google.FlatBuffers.FlatBufferBuilder fbb)
        {
            Fove.Result<Ray> left_direction = foveInterface.GetGazeRay(Fove.Eye.Left);
            Fove.Result<Ray> right_direction = foveInterface.GetGazeRay(Fove.Eye.Right);
            Fove.Result<Ray> combined_direction = foveInterface.GetCombinedGazeRay();

            //Set the eye direction data
            SetDirection(0, left_direction);
            SetDirection(3, right_direction);
            SetDirection(6, combined_direction);

            // Index 2 is the combined ray, and it is the only index that also updates gaze_depth.
            SetRaycastEyeData(0, left_direction);
            SetRaycastEyeData(1, right_direction);
            SetRaycastEyeData(2, combined_direction);

            eyeStates[0] = GetEyeState(FoveManager.GetEyeState(Fove.Eye.Left));
            eyeStates[1] = GetEyeState(FoveManager.GetEyeState(Fove.Eye.Right));

            // Each vector is created while the arguments are evaluated, before CreateFove runs,
            // because FlatBuffers requires nested data to be written before the table that refers
            // to it.
            FBOutput.Fove.FinishFoveBuffer(fbb, FBOutput.Fove.CreateFove(
                fbb,
                FBOutput.Fove.CreateEyeDirectionsVectorBlock(fbb, directions),
                FBOutput.Fove.CreateEyeStatesVectorBlock(fbb, eyeStates),
                FBOutput.Fove.CreateHitsVectorBlock(fbb, hits),
                FBOutput.Fove.CreateObjectHitsVectorBlock(fbb, objectHits),
                FBOutput.Fove.CreateObjectIdsVectorBlock(fbb, objectIds),
                FBOutput.Fove.CreateHitPositionsVectorBlock(fbb, hitPositions),
                gaze_depth,
                FoveManager.IsEyeTrackingCalibrated().value
            ));
        }

        //Get the eye state
        private byte GetEyeState(Fove.Result<Fove.EyeState> result)
        {
            // Any state other than NotDetected or Opened maps to 2.
            if (result.value == Fove.EyeState.NotDetected)
                return 0;
            else if (result.value == Fove.EyeState.Opened)
                return 1;
            else
                return 2;
        }

        //Set an eye direction value to the FBOutput data buffer
        private void SetDirection(int index, Fove.Result<Ray> result)
        {
            // index is the first of three consecutive slots: 0, 3 or 6.
            Vector3 gaze_direction = result.value.direction;
            directions[index] = gaze_direction.x;
            directions[index + 1] = gaze_direction.y;
            directions[index + 2] = gaze_direction.z;
        }

        private void SetRaycastEyeData(int index, Fove.Result<Ray> result)
        {
            // Both flags are cleared first, so a miss or an invalid ray reports false instead of
            // the previous call's result.
            objectHits[index] = false;
            hits[index] = false;
            RaycastHit eye_hit;
            if (result.IsValid && Physics.Raycast(result.value, out eye_hit))
            {
                hits[index] = true;
                // For example, index 2 writes hitPositions[6], [7] and [8].
                int position_index = index * 3;
                Vector3 position = eye_hit.point;
                hitPositions[position_index] = position.x;
                hitPositions[position_index + 1] = position.y;
                hitPositions[position_index + 2] = position.z;

                //The gaze depth is the combined gaze's distance to its hit
                if (index == 2)
                    gaze_depth = Vector3.Distance(result.value.origin, eye_hit.point);

                //Check for an associated object
                if (eye_hit.collider.attachedRigidbody != null || eye_hit.collider.attachedArticulationBody != null)
                {
                    // isCached stays false unless a lookup finds the object, so a collider with no
                    // cached owner leaves objectHits false.
                    bool isCached = false;
                    CachedObjectBase co = null;
                    if (eye_hit.collider.attachedRigidbody != null)
                    {
                        co = SimulationManager.Instance.sceneRoot.GetCachedObject(eye_hit.collider.attachedRigidbody.gameObject, out isCached);
                    }
                    else
                    {
                        // Articulation bodies are searched robot by robot, and the first robot
                        // that maps the hit body's game object is used.
                        foreach (Robotics.CachedRobot robot in SimulationManager.Instance.sceneRoot.robots.Values)
                        {
                            if (robot.articulationBodiesByGameObject.ContainsKey(eye_hit.collider.attachedArticulationBody.gameObject))
                            {
                                co = robot.articulationBodiesByGameObject[eye_hit.collider.attachedArticulationBody.gameObject];
                                isCached = true;
                                break;
                            }
                        }
                    }

                    // GetCachedObject sets isCached for rigidbody hits. co is read only when
                    // isCached is true.
                    if (isCached)
                    {
                        objectHits[index] = true;
                        objectIds[index] = co.id;
                    }
                }
            }
        }
    }
}
