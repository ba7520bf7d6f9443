using System.Linq;
using FBOutput;
using FlatBuffers;
using NetMQ;
using RALSADEX;
using UnityEngine;
namespace RALSADEXInput
{
	/// <summary>
	/// Send baseic transform data of every humanoids in the scene.
	/// </summary>
	public class SendHumanoids : SendSingleDataCommand<SendHumanoids>
	{
		/// <summary>
		/// Cached humanoids.
		/// </summary>
		private CachedHumanoid[] cachedHumanoids;
		/// <summary>
		/// All IDs of humanoids to be sent with this command.
		/// </summary>
		public int[] ids;
		/// <summary>
		/// IDs of the objects being sent.
		/// </summary>
		private int[] humanoidIDs = new int[0];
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
		/// Add an action so that the ids array gets resized whenever an object is destroyed.
		/// </summary>
		protected sealed override void Subscribe()
		{
			// Resize runs once at subscribe time, so the arrays match the humanoids present before
			// the first GetData.
			base.Subscribe();
			Resize();
			// Any destroyed object triggers a full recache, not only destroyed humanoids. This
			// keeps cachedHumanoids from pointing at removed objects.
			SimulationManager.Instance.sceneRoot.onDestroyObject += Resize;
		}
		/// <summary>
		/// Remove actions.
		/// </summary>
		protected sealed override void Unsubscribe()
		{
			base.Unsubscribe();
			// Unsubscribe removes the same handler added in Subscribe, so a later destruction no
			// longer touches this command.
			SimulationManager.Instance.sceneRoot.onDestroyObject -= Resize;
		}
		/// <summary>
		/// Sends the basic transform data of every humanoids in the scene.
		/// </summary>
		/// <param name="fbw">Flatbuffer object.</param>
		protected sealed override void GetData(FlatBufferBuilder fbw)
		{
			// pos steps by 3 for positions and forwards, and rot steps by 4 for quaternions. For
			// humanoid 2, pos is 6 and rot is 8.
			var pos = 0;
			var rot = 0;
			for(var i = 0; i < humanoidIDs.Length; i++)
			{
				//Positions.
				positions[pos] = cachedHumanoids[i].go.transform.position.x;
				positions[pos + 1] = cachedHumanoids[i].go.transform.position.y;
				positions[pos + 2] = cachedHumanoids[i].go.transform.position.z;
				//Rotations.
				rotations[rot] = cachedHumanoids[i].go.transform.rotation.x;
				rotations[rot + 1] = cachedHumanoids[i].go.transform.rotation.y;
				rotations[rot + 2] = cachedHumanoids[i].go.transform.rotation.z;
				rotations[rot + 3] = cachedHumanoids[i].go.transform.rotation.w;
				//Forwards
				forwards[pos] = cachedHumanoids[i].go.transform.forward.x;
				forwards[pos + 1] = cachedHumanoids[i].go.transform.forward.y;
				forwards[pos + 2] = cachedHumanoids[i].go.transform.forward.z;
				pos += 3;
				rot += 4;
			}

			// The ids, positions, rotations and forwards vectors are parallel by humanoid index.
			Transforms.FinishTransformsBuffer(fbw, Transforms.CreateTransforms(fbw, Transforms.CreateIdsVectorBlock(fbw, humanoidIDs), Transforms.CreatePositionsVectorBlock(fbw, positions), Transforms.CreateRotationsVectorBlock(fbw, rotations), Transforms.CreateForwardsVectorBlock(fbw, forwards)));
		}
		/// <summary>
		/// Cache the IDs of all humanoids and resize the data arrays.
		/// </summary>
		/// <param name="destroyedID">The ID of a humanoid that is being destroyed, if any.</param>
		private void Resize(int? destroyedID = null)
		{
			// Every call rebuilds the list from the scene root, so humanoids added after Subscribe
			// appear only after the next destruction event.
			cachedHumanoids = SimulationManager.Instance.sceneRoot.GetCachedObjects().Where(co => co is CachedHumanoid && co.id != destroyedID).Select(co => (CachedHumanoid)co).ToArray();
			humanoidIDs = cachedHumanoids.Select(co => co.id).ToArray();
			// The array sizes 3, 4 and 3 must match the strides used in GetData.
			positions = new float[cachedHumanoids.Length * 3];
			rotations = new float[cachedHumanoids.Length * 4];
			forwards = new float[cachedHumanoids.Length * 3];
		}
		/// <summary>
		/// Cache the IDs of all humanoids and resize the data arrays.
		/// </summary>
		/// <param name="go">The destroyed agent.</param>
		/// <param name="id">The ID of the destroyed agent.</param>
		private void Resize(GameObject go, int id)
		{
			// onDestroyObject fires while the destroyed object is still cached, so its ID is left
			// out of the rebuild.
			Resize(id);
		}
	}
}
