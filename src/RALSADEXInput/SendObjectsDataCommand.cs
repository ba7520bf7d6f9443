using System;
using System.Linq;
using FlatBuffers;
using NetMQ;
using RALSADEX;
namespace RALSADEXInput
{
	/// <summary>
	/// Abstract class for all InputCommands that send data about a list of objects.
	/// Inheriting instances have an "onDestroyObject" event that resizes all arrays automatically.
	/// </summary>
	/// <typeparam name="T">The type of this class.</typeparam>
	public abstract class SendObjectsDataCommand<T> : SendSingleDataCommand<T> where T : SendObjectsDataCommand<T>
	{
		/// <summary>
		/// All IDs to send.
		/// </summary>
		public int[] ids;
		/// <summary>
		/// IDs of the objects.
		/// </summary>
		protected int[] objectIDs = new int[0];
		/// <summary>
		/// Cached list of objects.
		/// </summary>
		protected CachedRigidbodyObject[] cachedObjects = new CachedRigidbodyObject[0];
		/// <summary>
		/// Resolve the ids into objects and configure the array lengths.
		/// </summary>
		protected sealed override void Subscribe()
		{
			// The base subscription runs first, and then the arrays are sized before any GetData
			// call.
			base.Subscribe();
			//Initial resize.
			ResizeAndCache();
			//Resize whenever an object is destroyed.
			DestroyObject.onDestroy += ResizeAndCache;
			// Unsubscribing on early scene unload stops ResizeAndCache from running against a
			// scene being torn down.
			Singleton<RALSADEXScenesManager>.Instance.onEarlyUnloadScenes += Unsubscribe;
		}
		/// <summary>
		/// Remove actions.
		/// </summary>
		protected override void Unsubscribe()
		{
			base.Unsubscribe();
			// This detaches from both events added in Subscribe. Removing a handler that is not
			// attached has no effect in C#.
			Singleton<RALSADEXScenesManager>.Instance.onEarlyUnloadScenes -= Unsubscribe;
			DestroyObject.onDestroy -= ResizeAndCache;
		}
		/// <summary>
		/// Cache every rigidbody in the scene that is eligible to receive this command. Resize the arrays.
		/// </summary>
		private void ResizeAndCache()
		{
			//Flag for resize. Shouldn' happen very often.
			var resize = false;
			//We're sending data about all objects.
			if (ids == null || ids.Length == 0)
			{
				//Cache every rigidbody object.
				cachedObjects = SimulationManager.Instance.sceneRoot.GetCachedObjects().Where(co => co is CachedRigidbodyObject).Select(co => (CachedRigidbodyObject)co).ToArray();
				//Cache the object IDs.
				objectIDs = cachedObjects.Select(co => co.id).ToArray();
				//We'll have to resize.
				resize = true;
			}
			//We're sending data about a subset of objects.
			else
			{
				//Resize if the number of ids has changed.
				if (objectIDs.Length != ids.Length)
				{
					//We'll have to resize.
					resize = true;
					//Re-create arrays.
					objectIDs = new int[ids.Length];
					// The arrays are recreated only when the count changes. With the same count,
					// the existing arrays are refilled in place.
					cachedObjects = new CachedRigidbodyObject[ids.Length];
				}
				//Cache every object.
				for (int i = 0; i < ids.Length; i++)
				{
					// An ID that is not found logs a warning. It, or an object of another cached
					// type, leaves its cachedObjects slot null.
					bool found;
					CachedObjectBase cachedObject = SimulationManager.Instance.sceneRoot.GetCachedObject(ids[i], out found);
					// The arrays are always sized to ids.Length, so objectIDs keeps its position
					// even when that object is missing.
					cachedObjects[i] = cachedObject as CachedRigidbodyObject;
					//Something went wrong. Log a warning.
					if (!found)
						SendLogMessages.LogWarning("Object with ID " + ids[i].ToString() + " not found.", GetType());
				}
				//Set the object IDs.
				Buffer.BlockCopy(ids, 0, objectIDs, 0, ids.Length * 4);
			}
			//Resize the given command.
			if (resize)
				ResizeArrays();
		}
		/// <summary>
		/// Make sure that the object positions and rotations arrays are the right size.
		/// </summary>
		protected abstract void ResizeArrays();
	}
}
