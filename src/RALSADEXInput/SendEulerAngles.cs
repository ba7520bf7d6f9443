using FBOutput;
using FlatBuffers;
namespace RALSADEXInput
{
	/// <summary>
	/// This command tells Unity to send the euler angles of object(s) in the scene to a controller.
	/// </summary>
	public class SendEulerAngles : SendObjectsDataCommand<SendEulerAngles>
	{
		/// <summary>
		/// The rotation data for each object being tracked.
		/// The data for object N is [N*rotations.Length:(N+1)*rotations.Length]
		/// </summary>
		private float[] rotations = new float[0];
		/// <summary>
		/// Creates data for this command.
		/// The data for object N is [N*rotations.Length:(N+1)*rotations.Length]
		/// This is the euler angles of an object relative to the root of the scene.
		/// </summary>
		/// <param name="fbw">Used for FlatBuffers.</param>
		protected override void GetData(FlatBufferBuilder fbw)
		{
			// Each object writes three floats, so object i starts at 3 * i.
			int c = 0;
			for (int i=0; i<objectIDs.Length; i++)
			{
				//Rotations.
				rotations[c] = cachedObjects[i].go.transform.eulerAngles.x;
				// The angles are world-space Euler angles in degrees, as Unity's eulerAngles
				// reports them. Local angles are sent by SendLocalTransforms.
				rotations[c + 1] = cachedObjects[i].go.transform.eulerAngles.y;
				rotations[c + 2] = cachedObjects[i].go.transform.eulerAngles.z;
				c += 3;
			}

			// The rotations array is three times the length of objectIDs, with object k's angles
			// at 3k..3k+2.
			EulerAngles.FinishEulerAnglesBuffer(fbw, EulerAngles.CreateEulerAngles(fbw, EulerAngles.CreateIdsVectorBlock(fbw, objectIDs), EulerAngles.CreateRotationsVectorBlock(fbw, rotations)));
		}
		/// <summary>
		/// Make sure that the object rotations array is the right size.
		/// </summary>
		protected override void ResizeArrays()
		{
			// The three here must match the stride in GetData, or writes run past the end of the
			// array.
			rotations = new float[objectIDs.Length * 3];
		}
	}
}
