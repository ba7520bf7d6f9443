/*
 * Keeps a static registry of scene objects without physics, keyed by integer id, for each concrete
 * subclass T. Add attaches a T to the given component's GameObject, registers it and parents it
 * under the simulation's scene root. Remove runs the PreDestroy hook, destroys the GameObject and
 * drops the entry. RemoveAll clears every entry, and the first Add subscribes it to the scenes
 * manager's early scene unload event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RALSADEX.NonPhysics
{
	public abstract class
		NonPhysicsObject<T, U> : MonoBehaviour
		where T : NonPhysicsObject<T, U>
		where U : Component
	{
		// Dictionary storing all instances of this type present in the scene along with their ids.
		private static Dictionary<int, T> objects = new Dictionary<int, T>();

		/// <summary>
		/// True while RemoveAll is subscribed to the early unload event, so Add subscribes only
		/// once.
		/// </summary>
		private static bool initialized;

		public int id;

		public U component;

		public static int Count => objects.Count;

		public static void Add(int id, U component)
		{
			if (!initialized)
			{
				RALSADEXScenesManager
					.Instance
					.onEarlyUnloadScenes += RemoveAll;

				initialized = true;
			}

			T instance = component.gameObject.GetOrAddComponent<T>();
			instance.component = component;

			// Dictionary.Add throws on a duplicate id.
			objects.Add(id, instance);
			instance.transform.parent = SimulationManager
				.Instance
				.sceneRoot
				.transform;
		}

		public static T Get(int id)
		{
			// Returns null for an unknown id.
			return objects.ContainsKey(id) ? objects[id] : default;
		}

		public static bool Remove(int id)
		{
			if (!objects.ContainsKey(id))
			{
				RALSADEXInput.SendLogMessages.LogWarning($"No non-physics object found with ID: {id}", typeof(T));

				return false;
			}

			// PreDestroy runs first so subclasses can free resources while the component is still
			// reachable.
			objects[id].PreDestroy();

			Destroy(objects[id].gameObject);

			objects.Remove(id);

			return true;
		}

		public static void RemoveAll()
		{
			// The keys are copied to an array because Remove changes the dictionary during the
			// loop.
			int[] ids = objects.Select(o => o.Key).ToArray();

			foreach (var id in ids)
			{
				Remove(id);
			}

			if (initialized)
			{
				RALSADEXScenesManager
					.Instance
					.onEarlyUnloadScenes -= RemoveAll;

				initialized = false;
			}
		}

		protected virtual void PreDestroy() { }
	}
}
