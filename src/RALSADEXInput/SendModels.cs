using System.Linq;
using FBOutput;
using FlatBuffers;
using RALSADEX;
namespace RALSADEXInput
{
	/// <summary>
	/// This command tells Unity to send the names of model(s) in the scene to a controller.
	/// The length of the names and ids arrays are the same.
	/// Objects that aren't models are ignored.
	/// </summary>
	public class SendModels : SendObjectsDataCommand<SendModels>
	{
		/// <summary>
		/// Cache the models being sent.
		/// </summary>
		private CachedModel[] cachedModels;
		/// <summary>
		/// The names of the object being sent.
		/// </summary>
		private StringOffset[] names = new StringOffset[0];
		/// <summary>
		/// The URLs of the object being sent.
		/// </summary>
		private StringOffset[] urls = new StringOffset[0];
		/// <summary>
		/// Creates data for this command.
		/// 
		/// 3 arrays:
		/// 
		/// 1. IDs of the objects.
		/// 2. Names of the objects.
		/// 3. URLs of the objects.
		/// </summary>
		/// <param name="fbw">Used for FlatBuffers.</param>
		protected override void GetData(FlatBufferBuilder fbw)
		{
			//Convert all names to strings.
			for (int i = 0; i < objectIDs.Length; i++)
				names[i] = fbw.CreateString(cachedModels[i].go.name);
			//Convert all urls to strings.
			for (int i = 0; i < objectIDs.Length; i++)
				urls[i] = fbw.CreateString(cachedModels[i].url);

			// The ids, names and urls vectors have equal length because ResizeArrays sizes all
			// three from the filtered objectIDs.
			Models.FinishModelsBuffer(fbw, Models.CreateModels(fbw, Models.CreateIdsVectorBlock(fbw, objectIDs), Models.CreateNamesVector(fbw, names), Models.CreateUrlsVector(fbw, urls)));
		}
		/// <summary>
		/// Resize arrays.
		/// </summary>
		protected override void ResizeArrays()
		{
			// Only cached objects that are CachedModel are kept.
			cachedModels = cachedObjects.OfType<CachedModel>().ToArray();
			int[] modelIds = cachedModels.Select(cm => cm.id).ToArray();
			// objectIDs is narrowed to model IDs in place, keeping the requested order. GetData
			// then indexes cachedModels by that same i, so both arrays are assumed to keep
			// matching order and count.
			objectIDs = objectIDs.Where(o => modelIds.Contains(o)).ToArray();

			// The string offsets are built fresh in GetData on each call; these arrays only hold
			// them.
			names = new StringOffset[objectIDs.Length];
			urls = new StringOffset[objectIDs.Length];
		}
	}
}
