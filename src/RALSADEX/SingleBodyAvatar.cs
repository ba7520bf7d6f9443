/*
 * Avatar with a single rigid body. Cache registers it with the scene root and keeps its assigned
 * segmentation color. GetOutputData serializes position, forward, rotation, velocities, mass and
 * sleeping state as an AvatarNonKinematic table, and GetSegmentationColorData sends the color with
 * the id.
 */
using UnityEngine;
using FlatBuffers;


namespace RALSADEX
{
	public class SingleBodyAvatar : AvatarBase
	{
		/// <summary>
		/// UnityEngine.Color, with float channels from 0 to 1; the FBOutput types are always
		/// written with full qualification here.
		/// </summary>
		Color segmentationColor;

		public sealed override void Cache()
		{
			CachedSingleBodyAvatar cachedSingleBody = SimulationManager.Instance.sceneRoot.CacheAvatar<SingleBodyAvatar, CachedSingleBodyAvatar>(this, id);
			segmentationColor = cachedSingleBody.color;
		}

		public override byte[] GetOutputData()
		{
			FlatBufferBuilder fbb = new FlatBufferBuilder(1);
			// The id string is created before StartAvatarNonKinematic, since no objects may be
			// created while a table is open.
			StringOffset idOffset = fbb.CreateString(id);

			FBOutput.AvatarNonKinematic.StartAvatarNonKinematic(fbb);
			FBOutput.AvatarNonKinematic.AddPosition(fbb, FBOutput.Vector3.CreateVector3(fbb, transform.position.x, transform.position.y, transform.position.z));
			FBOutput.AvatarNonKinematic.AddForward(fbb, FBOutput.Vector3.CreateVector3(fbb, transform.forward.x, transform.forward.y, transform.forward.z));
			FBOutput.AvatarNonKinematic.AddRotation(fbb, FBOutput.Quaternion.CreateQuaternion(fbb, transform.rotation.x, transform.rotation.y, transform.rotation.z, transform.rotation.w));
            FBOutput.AvatarNonKinematic.AddVelocity(fbb, FBOutput.Vector3.CreateVector3(fbb, Rigidbody.velocity.x, Rigidbody.velocity.y, Rigidbody.velocity.z));
            FBOutput.AvatarNonKinematic.AddAngularVelocity(fbb, FBOutput.Vector3.CreateVector3(fbb, Rigidbody.angularVelocity.x, Rigidbody.angularVelocity.y, Rigidbody.angularVelocity.z));
            FBOutput.AvatarNonKinematic.AddId(fbb, idOffset);
			FBOutput.AvatarNonKinematic.AddMass(fbb, Rigidbody.mass);
            // True while the physics engine has put the Rigidbody to sleep.
            FBOutput.AvatarNonKinematic.AddSleeping(fbb, Rigidbody.IsSleeping());
			FBOutput.AvatarNonKinematic.FinishAvatarNonKinematicBuffer(fbb, FBOutput.AvatarNonKinematic.EndAvatarNonKinematic(fbb));

			return fbb.SizedByteArray();
		}

		public sealed override byte[] GetSegmentationColorData()
		{
			FlatBufferBuilder fbb = new FlatBufferBuilder(1);
			StringOffset idOffset = fbb.CreateString(id);

			FBOutput.AvatarSegmentationColor.StartAvatarSegmentationColor(fbb);
			// Each channel becomes an int by multiplying by 255 and truncating, for example 0.25
			// becomes 63.
			FBOutput.AvatarSegmentationColor.AddSegmentationColor(fbb, FBOutput.Color.CreateColor(fbb, (int)(segmentationColor.r * 255), (int)(segmentationColor.g * 255), (int)(segmentationColor.b * 255)));
			FBOutput.AvatarSegmentationColor.AddId(fbb, idOffset);
			FBOutput.AvatarSegmentationColor.FinishAvatarSegmentationColorBuffer(fbb, FBOutput.AvatarSegmentationColor.EndAvatarSegmentationColor(fbb));

			return fbb.SizedByteArray();
		}
	}
}
