/*
 * Parents an avatar under a replicant's head at a local offset. On every post-update of the
 * look-at IK solver, it turns the avatar's image sensor toward the IK target. Both handlers are
 * removed when the replicant's own GameObject is destroyed.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using Random = UnityEngine.Random;

namespace RALSADEXInput
{
	public class ParentAvatarToReplicant : ReplicantBaseCommand
	{
		public string avatar_id = "a";
		public Vector3 position;
		private AvatarBase avatar;
		protected override void DoReplicantBase()
		{
			if (!RALSADEX.SimulationManager.Instance.sceneRoot.avatars.ContainsKey(avatar_id))
			{
				SendLogMessages.LogError("Could not find avatar with ID: " + avatar_id, GetType());
				return;
			}
			
			avatar = RALSADEX.SimulationManager.Instance.sceneRoot.avatars[avatar_id];

			avatar.transform.parent = co.GetHead().transform;
			avatar.transform.localPosition = position;
			avatar.transform.localRotation = Quaternion.identity;

			// The rotation has to run after each IK update so the sensor follows the target as the
			// head moves.
			co.lookAtIK.solver.OnPostUpdate += SetAvatarRotation;
			RALSADEX.SimulationManager.Instance.sceneRoot.onDestroyEarly += OnDestroy;
		}

		void OnDestroy(GameObject go)
		{
			// Destroy events for other objects are ignored.
			if (go.Equals(co.go))
			{
				co.lookAtIK.solver.OnPostUpdate -= SetAvatarRotation;
				RALSADEX.SimulationManager.Instance.sceneRoot.onDestroyEarly -= OnDestroy;
			}
		}

		void SetAvatarRotation()
		{
			avatar.ImageSensor.transform.LookAt(co.lookAtIK.solver.target.position);
		}
	}





}
