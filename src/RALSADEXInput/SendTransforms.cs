using FBOutput;
using FlatBuffers;
namespace RALSADEXInput
{
	/// <summary>
	/// This command tells Unity to send the transform data of object(s) in the scene to a controller.
	/// </summary>
	public class SendTransforms : SendObjectsDataCommand<SendTransforms>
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
		/// Creates data for this command.
		/// </summary>
		/// <param name="fbw">Used for FlatBuffers.</param>
		protected override void GetData(FlatBufferBuilder fbw)
		{
			// pos steps by 3 for positions and forwards, and rot steps by 4 for quaternions x, y,
			// z, w.
			int pos = 0;
			int rot = 0;
			for (int i = 0; i < objectIDs.Length; i++)
			{
				//Positions.
				positions[pos] = cachedObjects[i].go.transform.position.x;
				positions[pos + 1] = cachedObjects[i].go.transform.position.y;
				positions[pos + 2] = cachedObjects[i].go.transform.position.z;
				//Rotations.
				rotations[rot] = cachedObjects[i].go.transform.rotation.x;
				rotations[rot + 1] = cachedObjects[i].go.transform.rotation.y;
				rotations[rot + 2] = cachedObjects[i].go.transform.rotation.z;
				rotations[rot + 3] = cachedObjects[i].go.transform.rotation.w;
				//Forwards
				forwards[pos] = cachedObjects[i].go.transform.forward.x;
				forwards[pos + 1] = cachedObjects[i].go.transform.forward.y;
				forwards[pos + 2] = cachedObjects[i].go.transform.forward.z;
				pos += 3;
				rot += 4;
			}

			// The ids, positions, rotations and forwards vectors are parallel by object index, in
			// objectIDs order.
			Transforms.FinishTransformsBuffer(fbw, Transforms.CreateTransforms(fbw, Transforms.CreateIdsVectorBlock(fbw, objectIDs), Transforms.CreatePositionsVectorBlock(fbw, positions), Transforms.CreateRotationsVectorBlock(fbw, rotations), Transforms.CreateForwardsVectorBlock(fbw, forwards)));
		}
		/// <summary>
		/// Make sure that the object position and rotation arrays are the right size.
		/// </summary>
		protected override void ResizeArrays()
		{
			// The sizes must match the 3, 4, 3 strides written in GetData.
			positions = new float[objectIDs.Length * 3];
			rotations = new float[objectIDs.Length * 4];
			forwards = new float[objectIDs.Length * 3];
		}
	}
}
