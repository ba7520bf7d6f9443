using FBOutput;
using FlatBuffers;
using UnityEngine;
namespace RALSADEXInput
{
	/// <summary>
	/// This command tells Unity to send the local space to world space transformation matrix of object(s) in the scene to a controller.
	/// </summary>
	public class SendTransformMatrices : SendObjectsDataCommand<SendTransformMatrices>
	{
		/// <summary>
		/// Set up arrays.
		/// </summary>
		private float[] matrixFloatArray = new float[0];
		/// <summary>
		/// Placeholder variable.
		/// </summary>
		Matrix4x4 matrix;
		/// <summary>
		/// Create data for this command.
		/// </summary>
		/// <param name="fbw">Used for FlatBuffers.</param>
		protected override void GetData(FlatBufferBuilder fbw)
		{
			// Each object writes 16 floats, so object i starts at 16 * i.
			int c = 0;
			for (int i = 0; i < objectIDs.Length; i++)
			{
				matrix = cachedObjects[i].go.transform.localToWorldMatrix;
				for (int j = 0; j < 16; j++)
				//Do not transpose the array.
				{
					// Matrix4x4's single-index accessor is column-major, so indices 0..3 are the
					// first column. The array is sent in that order.
					matrixFloatArray[c + j] = matrix[j];
				}
				c += 16;
			}
			TransformMatrices.FinishTransformMatricesBuffer(fbw, TransformMatrices.CreateTransformMatrices(fbw, TransformMatrices.CreateIdsVectorBlock(fbw, objectIDs), TransformMatrices.CreateMatricesVectorBlock(fbw, matrixFloatArray)));
		}
		/// <summary>
		/// Make sure that the matrix array is the right size.
		/// </summary>
		protected override void ResizeArrays()
		{
			// The 16 here must match the stride in GetData.
			matrixFloatArray = new float[objectIDs.Length * 16];
		}
	}
}
