using FBOutput;
using FlatBuffers;
using UnityEngine;
namespace RALSADEXInput
{
	/// <summary>
	/// Sends the static rigidbody parameters of objects in the scene.
	/// </summary>
	public class SendStaticRigidbodies : SendObjectsDataCommand<SendStaticRigidbodies>
	{
		/// <summary>
		/// Cache physics values.
		/// A flat array of the following values for each object in objectIDs:
		/// 1. Mass
		/// 2. Dynamic friction.
		/// 3. Static friction.
		/// 4. Bounciness.
		/// </summary>
		private float[] physicsValues = new float[0];
		/// <summary>
		/// Whether each object's rigidbody is kinematic.
		/// </summary>
		private bool[] kinematic = new bool[0];
		/// <summary>
		/// Get data for this command and create a flatbuffer.
		/// </summary>
		/// <param name="fbw">Used for FlatBuffers.</param>
		protected override void GetData(FlatBufferBuilder fbw)
		{
			int c = 0;
			for (int i = 0; i < objectIDs.Length; i++)
			{
				// A rigidbody is required here; nothing checks for null as SendRigidbodies does.
				kinematic[i] = cachedObjects[i].rigidbody.isKinematic;
				//Defaults.
				float df = 0.6f;
				float sf = 0.6f;
				float b = 0;
				//Look for an actual physic material.
				foreach (Collider col in cachedObjects[i].colliders)
				{
					// The first collider with a shared material wins, and later colliders are not
					// read.
					if (col.sharedMaterial != null)
					{
						df = col.sharedMaterial.dynamicFriction;
						sf = col.sharedMaterial.staticFriction;
						b = col.sharedMaterial.bounciness;
						break;
					}
				}
				//Set the values.
				physicsValues[c] = cachedObjects[i].rigidbody.mass;
				physicsValues[c + 1] = df;
				physicsValues[c + 2] = sf;
				physicsValues[c + 3] = b;
                // Each object uses four floats: mass, dynamic friction, static friction,
                // bounciness. Object 2 starts at 8.
                c += 4;
			}
			StaticRigidbodies.FinishStaticRigidbodiesBuffer(fbw, StaticRigidbodies.CreateStaticRigidbodies(fbw, StaticRigidbodies.CreateIdsVectorBlock(fbw, objectIDs), StaticRigidbodies.CreatePhysicsValuesVectorBlock(fbw, physicsValues), StaticRigidbodies.CreateKinematicVectorBlock(fbw, kinematic)));
		}
		/// <summary>
		/// Initialize the physics values and kinematic arrays.
		/// </summary>
		protected override void ResizeArrays()
		{
			// The four here must match the stride in GetData.
			physicsValues = new float[objectIDs.Length * 4];
			kinematic = new bool[objectIDs.Length];
		}
	}
}
