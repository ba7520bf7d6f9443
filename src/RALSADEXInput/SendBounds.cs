using FBOutput;
using FlatBuffers;
using NetMQ;
namespace RALSADEXInput
{
	/// <summary>
	/// This command tells Unity to send bounds information about the object(s) in the scene to a controller.
	/// </summary>
	public class SendBounds : SendObjectsDataCommand<SendBounds>
	{
		/// <summary>
		/// Data for the bounds of all objects
		/// </summary>
		private float[] bounds = new float[0];
		/// <summary>
		/// Creates data for this command.
		/// 
		/// 21 elements per object:
		/// 
		/// "bottom_backward_right"  x3
		/// "bottom_backward_left"   x3
		/// "bottom_forward_left"    x3
		/// "bottom_forward_right"   x3
		/// "top_backward_right"     x3
		/// "top_backward_left"      x3
		/// "center"                 x3
		/// </summary>
		/// <param name="fbw">Used for FlatBuffers.</param>
		protected override void GetData(FlatBufferBuilder fbw)
		{
			// Each object writes 21 floats: seven points of three coordinates each. Object i
			// starts at c = 21 * i, so object 2 starts at 42. This needs bounds to have been sized
			// by ResizeArrays for the current objectIDs.
			int c = 0;
			// The loop runs over objectIDs. It reads cachedObjects[i], which is index-aligned with
			// objectIDs by ResizeAndCache in the base class.
			for (int i = 0; i < objectIDs.Length; i++)
			{
				//Positions.
				this.bounds[c] = this.cachedObjects[i].boundsPositions[4].position.x;
				// The boundsPositions indices are read in the order 4, 5, 3, 2, 0, 1, 6, not in
				// index order. That gives the point order listed in the summary. Reordering them
				// changes which point the controller reads at each offset.
				this.bounds[c + 1] = this.cachedObjects[i].boundsPositions[4].position.y;
				this.bounds[c + 2] = this.cachedObjects[i].boundsPositions[4].position.z;
				this.bounds[c + 3] = this.cachedObjects[i].boundsPositions[5].position.x;
				this.bounds[c + 4] = this.cachedObjects[i].boundsPositions[5].position.y;
				this.bounds[c + 5] = this.cachedObjects[i].boundsPositions[5].position.z;
				this.bounds[c + 6] = this.cachedObjects[i].boundsPositions[3].position.x;
				this.bounds[c + 7] = this.cachedObjects[i].boundsPositions[3].position.y;
				this.bounds[c + 8] = this.cachedObjects[i].boundsPositions[3].position.z;
				this.bounds[c + 9] = this.cachedObjects[i].boundsPositions[2].position.x;
				this.bounds[c + 10] = this.cachedObjects[i].boundsPositions[2].position.y;
				this.bounds[c + 11] = this.cachedObjects[i].boundsPositions[2].position.z;
				this.bounds[c + 12] = this.cachedObjects[i].boundsPositions[0].position.x;
				this.bounds[c + 13] = this.cachedObjects[i].boundsPositions[0].position.y;
				this.bounds[c + 14] = this.cachedObjects[i].boundsPositions[0].position.z;
				this.bounds[c + 15] = this.cachedObjects[i].boundsPositions[1].position.x;
				this.bounds[c + 16] = this.cachedObjects[i].boundsPositions[1].position.y;
				this.bounds[c + 17] = this.cachedObjects[i].boundsPositions[1].position.z;
				this.bounds[c + 18] = this.cachedObjects[i].boundsPositions[6].position.x;
				this.bounds[c + 19] = this.cachedObjects[i].boundsPositions[6].position.y;
				this.bounds[c + 20] = this.cachedObjects[i].boundsPositions[6].position.z;
				// The stride of 21 must match the objectIDs.Length * 21 in ResizeArrays.
				c += 21;
			}
			// The ids vector and the bounds vector stay parallel: object k's 21 floats belong to
			// objectIDs[k].
			Bounds.FinishBoundsBuffer(fbw, Bounds.CreateBounds(fbw, Bounds.CreateIdsVectorBlock(fbw, objectIDs), Bounds.CreateBoundPositionsVectorBlock(fbw, bounds)));
		}
		/// <summary>
		/// Make sure that the object positions arrays are the right size.
		/// </summary>
		protected override void ResizeArrays()
		{
			// With no objects this is an empty array, and both vectors are sent empty.
			bounds = new float[objectIDs.Length * 21];
		}
	}
}
