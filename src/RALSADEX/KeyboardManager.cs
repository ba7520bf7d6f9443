/*
 * Records keyboard events from OnGUI into three concurrent queues while listening is enabled.
 * GetData drains each queue into an array of distinct key names, so each call returns only keys
 * seen since the previous call.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;


namespace RALSADEX
{
	public class KeyboardManager : Singleton<KeyboardManager>
	{
		// Given to the server atomically
		private ConcurrentQueue<KeyCode> pressed = new ConcurrentQueue<KeyCode>(), held = new ConcurrentQueue<KeyCode>(), released = new ConcurrentQueue<KeyCode>();

		private bool listen;

		private void OnGUI()
		{
			if (!listen || !Event.current.isKey)
				return;

			if (Event.current.type == EventType.KeyDown)
			{
				// We Ignore the default
				if (Event.current.keyCode == KeyCode.None)
					return;

				// On the first frame pressed
				if (Input.GetKeyDown(Event.current.keyCode))
					pressed.Enqueue(Event.current.keyCode);
				else 
					held.Enqueue(Event.current.keyCode);
			}
			else if(Event.current.type == EventType.KeyUp)
			{
				// We Ignore the default
				if (Event.current.keyCode == KeyCode.None)
					return;

				released.Enqueue(Event.current.keyCode);
			}
		}

		private void ToArray(ref ConcurrentQueue<KeyCode> queue, out string[] array)
		{
			List<string> keys = new List<string>();
			// Draining empties the queue; a key queued twice, such as A, A, yields the single
			// entry "A", with first-seen order kept.
			while (!queue.IsEmpty)
			{
				if (!queue.TryDequeue(out KeyCode key))
					continue;

				string keyString = key.ToString();
				if (!keys.Contains(key.ToString()))
				    keys.Add(keyString);
			}

            array = keys.ToArray();
		}

		public void Listen(bool listen)
		{
			this.listen = listen;
		}

		public void GetData(out string[] pressed, out string[] held, out string[] released)
		{
			ToArray(ref this.pressed, out pressed);
			ToArray(ref this.held, out held);
			ToArray(ref this.released, out released);
		}
	}
}
