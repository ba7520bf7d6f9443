using FBOutput;
using FlatBuffers;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;
namespace RALSADEXInput
{
	/// <summary>
	/// Sends the scales of objects in the scene.
	/// </summary>
	public class SendScales : SendObjectsDataCommand<SendScales>
	{
		/// <summary>
		/// Scale for each object.
		/// </summary>
		private float[] scales = new float[0];
		/// <summary>
		/// Get data for this command and create a flatbuffer.
		/// </summary>
		/// <param name="fbw">Used for FlatBuffers.</param>
		protected override void GetData(FlatBufferBuilder fbw)
		{
			// This loop runs over cachedObjects.Length, which ResizeAndCache keeps equal to
			// objectIDs.Length.
			int s = 0;
			Vector3 scale;
			for (int i = 0; i < cachedObjects.Length; i++)
			{
				// Local scale is used, so a parent's scale is not included.
				scale = cachedObjects[i].go.transform.localScale;
				scales[s] = scale.x;
				scales[s + 1] = scale.y;
				scales[s + 2] = scale.z;
				s += 3;
			}
			ObjectScales.FinishObjectScalesBuffer(fbw, ObjectScales.CreateObjectScales(fbw, ObjectScales.CreateIdsVectorBlock(fbw, objectIDs), ObjectScales.CreateScalesVectorBlock(fbw, scales)));
		}
		/// <summary>
		/// Initialize the scales array.
		/// </summary>
		protected override void ResizeArrays()
		{
			// Each object uses three floats, x, y and z, so object i starts at 3 * i.
			scales = new float[objectIDs.Length * 3];
		}
	}
}
