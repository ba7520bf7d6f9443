/*
 * Avatar whose body can be one of four shapes, with exactly one shape GameObject active at a time.
 * Awake maps each shape to its assigned object and activates the default Capsule before the base
 * initialization runs. Cache registers the avatar with the scene root and keeps the segmentation
 * color it was given. GetOutputData serializes the transform, Rigidbody state and the visible
 * shape's name, and GetSegmentationColorData serializes that color with the id.
 */
using FlatBuffers;
using FBOutput;
using System.Collections.Generic;
using UnityEngine;


namespace RALSADEX
{
	public class SimpleBodyAvatar : AvatarBase
	{
		public enum SimpleBodyType { Cube, Capsule, Cylinder, Sphere }
		private const SimpleBodyType DEFAULT_BODY_TYPE = SimpleBodyType.Capsule;

		/// <summary>
		/// Valid only after Awake has built the dictionary.
		/// </summary>
		public GameObject VisibleBody => bodies[bodyType];

		[Header("Body Types")]
		[SerializeField]
		private GameObject cube = null;
		[SerializeField]
		private GameObject capsule = null;
		[SerializeField]
		private GameObject cylinder = null;
		[SerializeField]
		private GameObject sphere = null;

		/// <summary>
		/// Whatever value is serialized here, Awake overwrites it through SetBody with the default.
		/// </summary>
		public SimpleBodyType bodyType = SimpleBodyType.Capsule;

		UnityEngine.Color segmentationColor;

		private Dictionary<SimpleBodyType, GameObject> bodies;

		protected override void Awake()
		{
			bodies = new Dictionary<SimpleBodyType, GameObject>
			{
				{ SimpleBodyType.Cube, cube },
				{ SimpleBodyType.Capsule, capsule },
				{ SimpleBodyType.Cylinder, cylinder },
				{ SimpleBodyType.Sphere, sphere }
			};

			// This runs before base.Awake, so only the default shape is active when the base
			// initialization runs.
			SetBody(DEFAULT_BODY_TYPE);

			base.Awake();
		}

		public void SetBody(SimpleBodyType bodyType)
		{
			this.bodyType = bodyType;

			foreach(SimpleBodyType b in bodies.Keys)
			{
				// All four shape fields must be assigned, since each is toggled; every shape but
				// the chosen one is deactivated.
				bodies[b].SetActive(b == this.bodyType);
			}
		}

		public sealed override void Cache()
		{
			CachedSimpleBodyAvatar cachedSimpleBody = SimulationManager.Instance.sceneRoot.CacheAvatar<SimpleBodyAvatar, CachedSimpleBodyAvatar>(this, id);
			segmentationColor = cachedSimpleBody.color;
		}

		public override byte[] GetOutputData()
		{
			FlatBufferBuilder fbb = new FlatBufferBuilder(1);
			// Both strings are created before the table starts, because FlatBuffers does not allow
			// creating strings while building a table.
			StringOffset idOffset = fbb.CreateString(id);
			// Sent as the enum name, for example "Capsule".
			StringOffset visibleBodyOffset = fbb.CreateString(bodyType.ToString());

			AvatarSimpleBody.StartAvatarSimpleBody(fbb);
				AvatarSimpleBody.AddPosition(fbb, FBOutput.Vector3.CreateVector3(fbb, transform.position.x, transform.position.y, transform.position.z));
			    AvatarSimpleBody.AddForward(fbb, FBOutput.Vector3.CreateVector3(fbb, transform.forward.x, transform.forward.y, transform.forward.z));
                AvatarSimpleBody.AddRotation(fbb, FBOutput.Quaternion.CreateQuaternion(fbb, transform.rotation.x, transform.rotation.y, transform.rotation.z, transform.rotation.w));
			    AvatarSimpleBody.AddVelocity(fbb, FBOutput.Vector3.CreateVector3(fbb, Rigidbody.velocity.x, Rigidbody.velocity.y, Rigidbody.velocity.z));
			    AvatarSimpleBody.AddAngularVelocity(fbb, FBOutput.Vector3.CreateVector3(fbb, Rigidbody.angularVelocity.x, Rigidbody.angularVelocity.y, Rigidbody.angularVelocity.z));
				AvatarSimpleBody.AddId(fbb, idOffset);
				AvatarSimpleBody.AddVisibleBody(fbb, visibleBodyOffset);
				AvatarSimpleBody.AddMass(fbb, Rigidbody.mass);
                AvatarSimpleBody.AddSleeping(fbb, Rigidbody.IsSleeping());
            AvatarSimpleBody.FinishAvatarSimpleBodyBuffer(fbb, AvatarSimpleBody.EndAvatarSimpleBody(fbb));

			return fbb.SizedByteArray();
		}

		public sealed override byte[] GetSegmentationColorData()
		{
			FlatBufferBuilder fbb = new FlatBufferBuilder(1);
			StringOffset idOffset = fbb.CreateString(id);

			AvatarSegmentationColor.StartAvatarSegmentationColor(fbb);
				// Channels are scaled to 0–255 and truncated, so 1.0 becomes 255.
				AvatarSegmentationColor.AddSegmentationColor(fbb, FBOutput.Color.CreateColor(fbb, (int)(segmentationColor.r * 255), (int)(segmentationColor.g * 255), (int)(segmentationColor.b * 255)));
			    AvatarSegmentationColor.AddId(fbb, idOffset);
			AvatarSegmentationColor.FinishAvatarSegmentationColorBuffer(fbb, AvatarSegmentationColor.EndAvatarSegmentationColor(fbb));

			return fbb.SizedByteArray();
		}
	}
}
