using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.XR;
using UnityEngine.Rendering;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.XR.Management;
using UnityEngine.SceneManagement;
using UnityEngine.SubsystemsImplementation;

namespace RALSADEX.VR
{
    /// <summary>
    /// Loads and destroys VR "rigs", i.e. full-body controller models that manipulate the VR space.
    /// </summary>
    public class VRManager : Singleton<VRManager>
    {
        private const string PREFAB_FOLDER = "VR/";
        /// <summary>
        /// Prefab names under Resources/VR/. A rig type not listed here throws KeyNotFoundException
        /// when its prefab is looked up.
        /// </summary>
        private static readonly Dictionary<VrRigType, string> rigPrefabs = new Dictionary<VrRigType, string>
        {
            { VrRigType.oculus_touch_robot_hands, "AutoHand_Rig_RobotHands" },
            { VrRigType.oculus_touch_human_hands, "AutoHand_Rig_HumanHands" },
            { VrRigType.oculus_leap_motion, "LeapMotion_Rig" },
            { VrRigType.fove_leap_motion, "FOVE_LeapMotion_Rig" }
        };

        /// <summary>
        /// If true, the rig will be destroyed on scene unload.
        /// The human hands rig is parented to the scene root and will be destroyed anyway;
        /// this is to prevent a ton of warnings.
        /// </summary>
        private bool destroyOnSceneUnload = false;
        /// <summary>
        /// Set only when a FOVE rig is created.
        /// </summary>
        private bool fove_headset = false;

        /// <summary>
        /// The currently active rig.
        /// </summary>
        [HideInInspector]
        public VRRig activeVRRig;

        private void OnEnable()
        {
            // Lets the rig be torn down before scenes unload.
            RALSADEXScenesManager.Instance.onEarlyUnloadScenes += DestroyRig;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            RALSADEXScenesManager.Instance.onEarlyUnloadScenes -= DestroyRig;
        }


        //If the object is destroyed, destroy the loaded vr session
        void OnApplicationQuit()
        {
            // The rig is torn down first, then the XR subsystems are stopped and the loader is
            // deinitialized.
            DestroyRig();
            XRGeneralSettings.Instance.Manager.StopSubsystems();
            XRGeneralSettings.Instance.Manager.DeinitializeLoader();
        }

        /// <summary>
        /// Create a VR rig. Start VR mode on the host system.
        /// </summary>
        /// <param name="rigType">The type of rig.</param>
        /// <returns>The coroutine.</returns>
        public IEnumerator CreateRig(VrRigType rigType, bool syncTimestepWithVR)
        {
            //Early escape if a rig already exists
            if (activeVRRig != null)
            {
                // When a rig already exists, it is kept and nothing new is created.
                yield return null;
            }

            //If we are opening a fove session
            else if (rigType.ToString().Contains("fove")) {
                // FOVE rigs, matched by "fove" in the type name, skip the XR Management loader.
                fove_headset = true;
                // Apply anti-aliasing.
                QualitySettings.antiAliasing = 4;

                // Load the rig prefab.
                activeVRRig = Instantiate(Resources.Load<GameObject>(System.IO.Path.Combine(PREFAB_FOLDER, rigPrefabs[rigType]))).GetComponent<VRRig>();

                //Move this object to the root
                transform.parent = null;
                // MoveGameObjectToScene accepts only root objects, so the manager is unparented
                // first.
                SceneManager.MoveGameObjectToScene(transform.gameObject, SceneManager.GetSceneAt(0));
                activeVRRig.Init();
            }

            //Get everything setup for non-fove session
            else
            {
                // Waits for the loader coroutine. activeLoader stays null if initialization
                // failed.
                yield return XRGeneralSettings.Instance.Manager.InitializeLoader();
                if (XRGeneralSettings.Instance.Manager.activeLoader == null)
                {
                    RALSADEXInput.SendLogMessages.LogError("Initializing XR Failed. Check Editor or Player log for details.", GetType());
                }
                else
                {
                    XRGeneralSettings.Instance.Manager.StartSubsystems();

                    // Load the rig prefab.
                    activeVRRig = Instantiate(Resources.Load<GameObject>(System.IO.Path.Combine(PREFAB_FOLDER, rigPrefabs[rigType]))).GetComponent<VRRig>();

                    // Parent the object.
                    if (rigType == VrRigType.oculus_touch_human_hands || rigType == VrRigType.htc_vive_human_hands) {
                        // Human-hand rigs live under the scene root and are unloaded with it. Only
                        // they set destroyOnSceneUnload.
                        activeVRRig.transform.SetParent(SimulationManager.Instance.sceneRoot.transform);
                        destroyOnSceneUnload = true;
                    } else {
                        // For other rig types the rig stays unparented, and the manager itself
                        // becomes a root object in the first scene.
                        transform.parent = null;
                        SceneManager.MoveGameObjectToScene(this.transform.gameObject, SceneManager.GetSceneAt(0));
                    }

                    // Set the tracking origin and recenter.
                    List<XRInputSubsystem> subsystems = new List<XRInputSubsystem>();
                    SubsystemManager.GetInstances<XRInputSubsystem>(subsystems);
                    for (int i = 0; i < subsystems.Count; ++i) {
                        // Uses the device origin mode, then recenters on the current headset pose.
                        subsystems[i].TrySetTrackingOriginMode(TrackingOriginModeFlags.Device);
                        subsystems[i].TryRecenter();
                    }

                    if (syncTimestepWithVR) {
                        // One fixed step per display frame in scaled time: timeScale 1 at 90 Hz
                        // gives about 0.0111 s.
                        Time.fixedDeltaTime = Time.timeScale / XRDevice.refreshRate;
                    }
                }
                // activeVRRig is null when XR failed to initialize, and then Init is skipped.
                if (activeVRRig != null) {
                    activeVRRig.Init();
                }
            }
        }

        public void DestroyRig()
        {
            // Does nothing for rigs not flagged destroyOnSceneUnload.
            if (activeVRRig == null || !destroyOnSceneUnload) {
                return;
            }
            activeVRRig.DestroyRig();
            Destroy(activeVRRig.gameObject);
            activeVRRig = null;
            destroyOnSceneUnload = false;
        }
    }
}
