using System.Linq;
using FBOutput;
using FlatBuffers;
using NetMQ;
using RALSADEX;
using UnityEngine;
namespace RALSADEXInput
{
	/// <summary>
	/// This command tells Unity to send the substructure data of an object in the scene to a controller.
	/// Each sub-object is a child of the root object.
	/// Not every child in the object tree will be returned; the child must have a Renderer component.
	/// The length of the names and ids arrays are always the same.
	/// </summary>
	public class SendSubstructure : SendDataCommand<SendSubstructure>
	{
		/// <summary>
		/// The ID of the object being sent.
		/// </summary>
		public int id;
		/// <summary>
		/// Outputs a flatbuffer of substructure data about an object in the scene.
		/// </summary>
		/// <param name="data">The sent data.</param>
		protected override void GetOutputData(ref NetMQMessage data)
		{
			// found is never checked. If no object has this ID, the cachedObject.go access fails.
			bool found;
			CachedObjectBase cachedObject = SimulationManager.Instance.sceneRoot.GetCachedObject(id, out found);
			// The initial capacity of 1 is only a starting size; FlatBufferBuilder grows as it
			// needs to.
			FlatBufferBuilder fbw = new FlatBufferBuilder(1);
			//Get all renderers attached to the object or its children.
			//Ignore any that aren't attached to renderers.
			Renderer[] renderers = cachedObject.go.GetComponentsInChildren<Renderer>();

			// This Start call is followed by strings created before CreateSubObjectsVector, which
			// begins its own vector. The strings must exist before the tables that refer to them.
			Substructure.StartSubObjectsVector(fbw, renderers.Length);
			Offset<SubObjectMaterials>[] subObjects = new Offset<SubObjectMaterials>[renderers.Length];
			VectorOffset subObjectsVector;
			for (int i = 0; i < renderers.Length; i++)
			{

				// The renderer's GameObject name is used; renderers come from the object itself
				// and all its children.
				StringOffset name = fbw.CreateString(renderers[i].name);
				//Add a string for each material in the material array.
				SubObjectMaterials.StartMaterialsVector(fbw, renderers[i].sharedMaterials.Length);
				// There is one string per shared material, in the renderer's material order.
				StringOffset[] materials = new StringOffset[renderers[i].sharedMaterials.Length];
				//Convert all materials to strings.
				for (int j = 0; j < renderers[i].sharedMaterials.Length; j++)
					materials[j] = fbw.CreateString(renderers[i].sharedMaterials[j].name);
				//Create the materials vector.
				VectorOffset materialsVector = SubObjectMaterials.CreateMaterialsVector(fbw, materials);

				// A table can only be started once its name string and materials vector are
				// complete. FlatBuffers does not allow building nested objects inside an open
				// table.
				SubObjectMaterials.StartSubObjectMaterials(fbw);
				//Add the offset for the strings.
				SubObjectMaterials.AddName(fbw, name);
				SubObjectMaterials.AddMaterials(fbw, materialsVector);
				subObjects[i] = SubObjectMaterials.EndSubObjectMaterials(fbw);
			}
			// The sub-objects vector keeps renderer order, so the names and materials stay paired.
			subObjectsVector = Substructure.CreateSubObjectsVector(fbw, subObjects);

			Substructure.StartSubstructure(fbw);
			Substructure.AddSubObjects(fbw, subObjectsVector);			
			Substructure.FinishSubstructureBuffer(fbw, Substructure.EndSubstructure(fbw));

			// SizedByteArray copies only the used part of the builder, and that is appended as one
			// frame.
			data.Append(fbw.SizedByteArray());
		}
	}
}
