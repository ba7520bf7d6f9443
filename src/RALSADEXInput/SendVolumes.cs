using FBOutput;
using FlatBuffers;
namespace RALSADEXInput
{
	/// <summary>
	/// Send the volume of each object.
	/// </summary>
	public class SendVolumes : SendObjectsDataCommand<SendVolumes>
	{
		/// <summary>
		/// Cache the volume of each object.
		/// </summary>
		private float[] volumes = new float[0];
		/// <summary>
		/// Get data for this command and create a flatbuffer.
		/// </summary>
		/// <param name="fbw">Used for FlatBuffers.</param>
		protected override void GetData(FlatBufferBuilder fbw)
		{
			// There is one float per object, in objectIDs order; how the volume is computed is
			// left to GetVolume.
			for (int i = 0; i < objectIDs.Length; i++)
				volumes[i] = cachedObjects[i].GetVolume();
			Volumes.FinishVolumesBuffer(fbw, Volumes.CreateVolumes(fbw, Volumes.CreateIdsVectorBlock(fbw, objectIDs), Volumes.CreateVolumeVectorBlock(fbw, volumes)));
		}
		/// <summary>
		/// Initialize the volume array.
		/// </summary>
		protected override void ResizeArrays()
		{
			// There is exactly one entry per ID, so the volumes vector matches the ids vector.
			volumes = new float[objectIDs.Length];
		}
	}
}
