using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.XR;
using RALSADEX.VR;
using RALSADEX.Obi;
using Fove.Unity;
using RALSADEX;

namespace RALSADEXInput
{
	/** If the F.O.V.E headset is used as the VR rig, set whether or not to allow the headset to track position. */
	 public class AllowFoveHeadsetMovement : VrCommand
	{
		public bool allow;

		protected override void DoVR()
		{
			// Only active children are searched, so a disabled FOVE component counts as absent.
			var eyes = Singleton<VRManager>.Instance.activeVRRig.gameObject.GetComponentInChildren<FoveInterface>();
			if (eyes == null)
			{
				SendLogMessages.LogError("VR rig is doesn't use the FOVE headset", this.GetType());
				return;
			}
			
			eyes.fetchPosition = allow;
		}
	}

	/** If the F.O.V.E headset is used as the VR rig, set whether or not to allow the headset to track rotation. */
	 public class AllowFoveHeadsetRotation : VrCommand
	{
		/// <summary>
		/// Rotation tracking defaults to on, while position tracking defaults to off.
		/// </summary>
		public bool allow = true;

		protected override void DoVR()
		{
			var eyes = Singleton<VRManager>.Instance.activeVRRig.gameObject.GetComponentInChildren<FoveInterface>();
			if (eyes == null)
			{
				SendLogMessages.LogError("VR rig is doesn't use the FOVE headset", this.GetType());
				return;
			}
			
			eyes.fetchOrientation = allow;
		}
	}

	/** The avatar attached to the VR rig will have its position and rotation set to the VR rig's head. The avatar will move with the head. */
	 public class AttachAvatarToVrRig : VrCommand
	{
		public string id;

		protected override void DoVR()
		{
			// The base Do marks this command done as soon as DoVR returns. The avatar is attached
			// later by the coroutine.
			SimulationManager.Instance.StartCoroutine(CreateAvatarRoutine());
		}

		IEnumerator CreateAvatarRoutine()
		{
			var createCommand = new CreateAvatar();
			createCommand.id = id;
			createCommand.type = CreateAvatar.AvatarType.A_Img_Caps_Kinematic;
			createCommand.Do();

			// Waits one end of frame per check until CreateAvatar reports completion. By then the
			// avatar must be registered under id.
			while (!createCommand.IsDone())
				yield return Utils.eof;

			// The indexer throws if no avatar was registered under id.
			var avatar = SimulationManager.Instance.sceneRoot.avatars[id].transform;
			// Parenting to the head makes the avatar follow the head from now on.
			avatar.parent = Singleton<VRManager>.Instance.activeVRRig.head;
			avatar.position = Singleton<VRManager>.Instance.activeVRRig.head.position;
			avatar.rotation = Singleton<VRManager>.Instance.activeVRRig.head.rotation;
			
			// Don't render the avatar's cameras to the headset.
			var transforms = avatar.GetComponentsInChildren<Transform>();
			foreach (var t in transforms)
			{
				// GetComponentsInChildren includes the avatar root. This zeroes its offset from
				// the head along with every descendant's offset from its parent.
				t.transform.localPosition = Vector3.zero;
				var camera = t.GetComponent<Camera>();
				// Cameras on the avatar still render, but none of them is sent to the headset's
				// eyes.
				if (camera != null)
					camera.stereoTargetEye = StereoTargetEyeMask.None;
			}
		}
	}

	/** Creates colliders for the VR rig hands. */
	 public class CreateVrObiColliders : VrCommand
	{
		protected override void DoVR()
		{
			Singleton<ObiManager>.Instance.CreateObiColliders(Singleton<VRManager>.Instance.activeVRRig.gameObject);
		}
	}

	/** Create the VR rig. If one already exists, destroy the existing rig. */
	 public class CreateVrRig : Command
	{
		/// <summary>
		/// Derives from Command rather than VrCommand, so it runs when no rig exists yet.
		/// </summary>
		public VrRigType rig_type;
		public bool sync_timestep_with_vr = true;

		public override void Do()
		{
			SimulationManager.Instance.StartCoroutine(CreateRig());
		}

		System.Collections.IEnumerator CreateRig()
		{
			// isDone is set only after the manager's rig creation has finished yielding.
			yield return Singleton<VRManager>.Instance.CreateRig(rig_type, sync_timestep_with_vr);
			isDone = true;
		}
	}

	/** Destroy the VR rig. */
	 public class DestroyVrRig : VrCommand
	{
		protected override void DoVR()
		{
			Singleton<VRManager>.Instance.DestroyRig();
		}
	}

	 public class RefreshLeapMotionRig : VrCommand
	{
		protected override void DoVR()
		{
			if (Singleton<VRManager>.Instance.activeVRRig is LeapMotionRig leap)
			{
				// Only the Leap Motion rig has cached rigidbodies to refresh. Any other rig falls
				// through to the error.
				leap.SetCachedRigidbodyObjects();
				return;
			}

			SendLogMessages.LogError("Invalid rig: " + Singleton<VRManager>.Instance.activeVRRig, this.GetType());
		}
	}

	/** Rotate the VR rig horizontally by an angle relative to its current rotation. */
	 public class RotateVrRigBy : VrCommand
	{
		public float angle;

		protected override void DoVR()
		{
			Singleton<VRManager>.Instance.activeVRRig.transform.RotateBy(Utils.Axis.yaw, angle);
		}
	}

	/** Analogous to Screen.SetResolution(...) in grayscale mode but for the current VR rig. 
	Will not scale up if the eye textures are at native resolution. Min / max scales are hard-coded from what seems reasonable.
	Note that in Windows our newer GPUs seem to handle the increased load of a larger render. In macOS, larger scales just don't look sharper (the higher resolution render is discarded). */
	 public class SetVrResolutionScale : VrCommand
	{
		/// <summary>
		/// The requested scale is clamped to [0.5, 1.75]. For example, 2.0 becomes 1.75 and 0.2
		/// becomes 0.5.
		/// </summary>
		private const float MAX_SCALE = 1.75f;
		private const float MIN_SCALE = 0.5f;

		public float resolution_scale_factor = 1.0f;

		protected override void DoVR()
		{
			float new_scale = System.Math.Min(MAX_SCALE, resolution_scale_factor);
			XRSettings.eyeTextureResolutionScale = System.Math.Max(MIN_SCALE, new_scale);
		}
	}

	/** Show or hide the loading screen. */
	 public class SetVrLoadingScreen : VrCommand
	{
		private const int CULLING_MASK_EVERYTHING = -1;
		/// <summary>
		/// 32 is 1 &lt;&lt; 5, a mask holding only layer 5. -1 sets every bit, so every layer is
		/// rendered.
		/// </summary>
		private const int CULLING_MASK_UI = 32;  // Layer #5

		public bool show;

		protected override void DoVR()
		{
			Singleton<VRManager>.Instance.activeVRRig.loadingScreen.gameObject.SetActive(show);
			
			// Hide all non-UI objects. UI objects are on Layer 5 (32).
			Singleton<VRManager>.Instance.activeVRRig.headCamera.cullingMask = show ? CULLING_MASK_UI : CULLING_MASK_EVERYTHING;
		}
	}

	/** Set the collision material properties of the VR rig's hands (in this version of the VR rig, they are Obi Colliders). */
	 public class SetVrObiCollisionMaterial : VrCommand
	{
		public float dynamic_friction = 0.3f;
		public float static_friction = 0.3f;
		public float stickiness = 0f;
		public float stick_distance = 0f;
		public MaterialCombineMode friction_combine;
		public MaterialCombineMode stickiness_combine;

		protected override void DoVR()
		{
			Singleton<ObiManager>.Instance.SetCollisionMaterial(Singleton<VRManager>.Instance.activeVRRig.gameObject,
				dynamic_friction, static_friction, stickiness, stick_distance, friction_combine, stickiness_combine);
		}
	}

	/** Show or hide the Leap Motion hands in the VR rig. */
	 public class ShowLeapMotionHands : VrCommand
	{
		public bool show = true;

		protected override void DoVR()
		{
			// Inactive children are included, and every SkinnedMeshRenderer under the rig is
			// toggled, not only the hands.
			foreach (var renderer in Singleton<VRManager>.Instance.activeVRRig.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true))
				renderer.enabled = show;
		}
	}

	/** If the F.O.V.E is used as the VR rig, calibrate the headset's eyes. */
	 public class StartFoveCalibration : VrCommand
	{
		public bool restart = true;
		public EyeByEyeCalibration eye_by_eye = EyeByEyeCalibration.Disabled;
		public CalibrationMethod method = CalibrationMethod.Spiral;
		public EyeTorsionCalibration eye_torsion;
		public string profile_name = "new profile";

		protected override void DoVR()
		{
			var options = new Fove.CalibrationOptions
			{
				restart = restart,
				eyeByEye = eye_by_eye,
				method = method,
				eyeTorsion = eye_torsion
			};
			
			// Calibration starts before the profile is chosen. The profile is selected right after
			// the start call returns.
			FoveManager.StartEyeTrackingCalibration(options);

			// An existing profile with this exact name is reused. Otherwise one is created and
			// then selected.
			if (FoveManager.ListProfiles().value.Contains(profile_name))
				FoveManager.SetCurrentProfile(profile_name);
			else
			{
				FoveManager.CreateProfile(profile_name);
				FoveManager.SetCurrentProfile(profile_name);
			}
		}
	}

	/** Teleport the VR rig. */
	 public class TeleportVrRig : VrCommand
	{
		public Vector3 position;

		protected override void DoVR()
		{
			Singleton<VRManager>.Instance.activeVRRig.Teleport(position);
		}
	}

	/** If the F.O.V.E headset is used as the VR rig, tilt the VR rig vertically downwards by an angle relative to its current angle. This can allow you, say, to look at your feet. */
	 public class TiltFoveRigBy : VrCommand
	{
		public float angle;

		protected override void DoVR()
		{
			Singleton<VRManager>.Instance.activeVRRig.transform.RotateBy(Utils.Axis.pitch, angle);
		}
	}

	/** A command to control the VR rig. If VR is disabled, this command will show an error message in the editor. */
	 public abstract class VrCommand : Command
	{
		/// <summary>
		/// Subclasses return false to skip the error when a missing rig is expected.
		/// </summary>
		protected virtual bool LogErrorIfNoRig()
		{ return true; }

		protected abstract void DoVR();

		/// <summary>
		/// Sealed so every VR command shares the rig check. isDone is set whether or not DoVR ran.
		/// </summary>
		public override sealed void Do()
		{
			if (Singleton<VRManager>.Instance.activeVRRig == null)
			{
				if (LogErrorIfNoRig())
					SendLogMessages.LogError("There's no VR rig in the scene!", this.GetType());
			}
			else
				DoVR();

			isDone = true;
		}
	}
}
