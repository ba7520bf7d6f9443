using FBOutput;
using FlatBuffers;
namespace RALSADEXInput
{
	/// <summary>
	/// This command tells Unity to send the rigidbody of object(s) in the scene to a controller.
	/// </summary>
	public class SendRigidbodies : SendObjectsDataCommand<SendRigidbodies>
	{
		/// <summary>
		/// Velocity data for each object.
		/// </summary>
		private float[] velocities = new float[0];
		/// <summary>
		/// Angular velocity for each object.
		/// </summary>
		private float[] angularVelocities = new float[0];
		/// <summary>
		/// Sleeping (or not) for each object..
		/// </summary>
		private bool[] sleeping = new bool[0];
		/// <summary>
		/// Create data for the chosen objects' rigidbodies.
		/// </summary>
		/// <param name="fbw">Used for FlatBuffers.</param>
		protected override void GetData(FlatBufferBuilder fbw)
		{
			// ch steps by 3 for both velocity arrays. sleeping is indexed by object, not by ch.
			int ch = 0;
			for (int i = 0; i < objectIDs.Length; i++)
			{
				// An object without a rigidbody reports zero velocities and not sleeping, instead
				// of being dropped. This keeps every vector aligned with objectIDs.
				if (cachedObjects[i].rigidbody == null)
				{
					for (int j = 0; j < 3; j++)
					{
						velocities[ch + j] = 0;
						angularVelocities[ch + j] = 0;
					}
					sleeping[i] = false;
				}
				else
				{
					velocities[ch] = cachedObjects[i].rigidbody.velocity.x;
					velocities[ch + 1] = cachedObjects[i].rigidbody.velocity.y;
					velocities[ch + 2] = cachedObjects[i].rigidbody.velocity.z;
					angularVelocities[ch] = cachedObjects[i].rigidbody.angularVelocity.x;
					angularVelocities[ch + 1] = cachedObjects[i].rigidbody.angularVelocity.y;
					angularVelocities[ch + 2] = cachedObjects[i].rigidbody.angularVelocity.z;
					// IsSleeping reflects Unity's physics sleep state at this moment.
					sleeping[i] = cachedObjects[i].rigidbody.IsSleeping();
				}
				ch += 3;
			}
			// The four vectors are parallel: three velocity floats, three angular-velocity floats
			// and one bool per object ID.
			Rigidbodies.FinishRigidbodiesBuffer(fbw, Rigidbodies.CreateRigidbodies(fbw, Rigidbodies.CreateIdsVectorBlock(fbw, objectIDs), Rigidbodies.CreateVelocitiesVectorBlock(fbw, velocities), Rigidbodies.CreateAngularVelocitiesVectorBlock(fbw, angularVelocities), Rigidbodies.CreateSleepingsVectorBlock(fbw, sleeping)));
		}
		/// <summary>
		/// Make sure that the velocity arrays are the correct length.
		/// </summary>
		protected override void ResizeArrays()
		{
			// The sizes must match the stride of 3 in GetData and one bool per object.
			velocities = new float[objectIDs.Length * 3];
			angularVelocities = new float[objectIDs.Length * 3];
			sleeping = new bool[objectIDs.Length];
		}
	}
}
