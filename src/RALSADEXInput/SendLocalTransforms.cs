using FBOutput;
using FlatBuffers;
namespace RALSADEXInput
{
	/// <summary>
	/// This command tells Unity to send the local transform data of an object(s) in the scene to a controller.
	/// </summary>
	public class SendLocalTransforms : SendObjectsDataCommand<SendLocalTransforms>
	{
		/// <summary>
		/// The position data for each object being tracked.
		/// The data for object N is [N*positions.Length:(N+1)*positions.Length]
		/// </summary>
		private float[] positions = new float[0];
		/// <summary>
		/// The rotation data for each object being tracked.
		/// The data for object N is [N*rotations.Length:(N+1)*rotations.Length]
		/// </summary>
		private float[] rotations = new float[0];
		/// <summary>
		/// The forward directional data for each object being tracked.
		/// The data for object N is [N*forwards.Length:(N+1)*forwards.Length]
		/// </summary>
		private float[] forwards = new float[0];
		/// <summary>
		/// The euler angles data for each object being tracked.
		/// The data for object N is [N*eulerAngles.Length:(N+1)*eulerAngles.Length]
		/// </summary>
		private float[] eulerAngles = new float[0];
		/// <summary>
		/// Creates data for this command.
		/// </summary>
		/// <param name="fbw">Used for FlatBuffers.</param>
		protected override void GetData(FlatBufferBuilder fbw)
		{
			// pos is shared by positions, forwards and eulerAngles, all three floats per object.
			// rot steps by 4 for local quaternions.
			int pos = 0;
			int rot = 0;
			for (int i = 0; i < objectIDs.Length; i++)
			{
				//Positions.
				positions[pos] = cachedObjects[i].go.transform.localPosition.x;
				positions[pos + 1] = cachedObjects[i].go.transform.localPosition.y;
				positions[pos + 2] = cachedObjects[i].go.transform.localPosition.z;
				//Rotations.
				rotations[rot] = cachedObjects[i].go.transform.localRotation.x;
				rotations[rot + 1] = cachedObjects[i].go.transform.localRotation.y;
				rotations[rot + 2] = cachedObjects[i].go.transform.localRotation.z;
				rotations[rot + 3] = cachedObjects[i].go.transform.localRotation.w;
				//Forwards
				forwards[pos] = cachedObjects[i].go.transform.forward.x;
				forwards[pos + 1] = cachedObjects[i].go.transform.forward.y;
				forwards[pos + 2] = cachedObjects[i].go.transform.forward.z;
				//Euler angles
				eulerAngles[pos] = cachedObjects[i].go.transform.localEulerAngles.x;
				eulerAngles[pos + 1] = cachedObjects[i].go.transform.localEulerAngles.y;
				eulerAngles[pos + 2] = cachedObjects[i].go.transform.localEulerAngles.z;
				pos += 3;
				rot += 4;
			}

			// All four data vectors are indexed by the same object order as objectIDs.
			LocalTransforms.FinishLocalTransformsBuffer(fbw, LocalTransforms.CreateLocalTransforms(fbw, LocalTransforms.CreateIdsVectorBlock(fbw, objectIDs), LocalTransforms.CreatePositionsVectorBlock(fbw, positions), LocalTransforms.CreateRotationsVectorBlock(fbw, rotations), LocalTransforms.CreateForwardsVectorBlock(fbw, forwards), LocalTransforms.CreateEulerAnglesVectorBlock(fbw, eulerAngles)));
		}
		/// <summary>
		/// Make sure that the object position and rotation arrays are the right size.
		/// </summary>
		protected override void ResizeArrays()
		{
			// The sizes must match the 3, 4, 3, 3 strides written in GetData.
			positions = new float[objectIDs.Length * 3];
			rotations = new float[objectIDs.Length * 4];
			forwards = new float[objectIDs.Length * 3];
			eulerAngles = new float[objectIDs.Length * 3];
		}
	}
}
