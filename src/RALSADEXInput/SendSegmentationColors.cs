using FBOutput;
using FlatBuffers;
namespace RALSADEXInput
{
	/// <summary>
	/// Send segmentation color for each object in the scene.
	/// </summary>
	public class SendSegmentationColors : SendObjectsDataCommand<SendSegmentationColors>
	{
		/// <summary>
		/// Cache object names.
		/// </summary>
		private StringOffset[] names = new StringOffset[0];
		/// <summary>
		/// Cache category names.
		/// </summary>
		private StringOffset[] categories = new StringOffset[0];
		/// <summary>
		/// Color for each object.
		/// </summary>
		private int[] colors = new int[0];
		/// <summary>
		/// Get data for this command and create a flatbuffer.
		/// </summary>
		/// <param name="fbw">Used for FlatBuffers.</param>
		protected override void GetData(FlatBufferBuilder fbw)
		{
			// Names and categories are created as separate strings before the vectors are built.
			// FlatBuffers needs nested strings finished before the table that refers to them.
			for (int i = 0; i < objectIDs.Length; i++)
				names[i] = fbw.CreateString(cachedObjects[i].go.name);
			for (int i = 0; i < objectIDs.Length; i++)
				categories[i] = fbw.CreateString(cachedObjects[i].category);
			int c = 0;
			// Colour channels in 0..1 are scaled to 0..255 and truncated. For example, r = 0.5
			// gives (int)127.5, which is 127.
			for (int i = 0; i < objectIDs.Length; i++)
			{
				colors[c] = (int)(cachedObjects[i].color.r * 255);
				colors[c + 1] = (int)(cachedObjects[i].color.g * 255);
				colors[c + 2] = (int)(cachedObjects[i].color.b * 255);
				c += 3;
			}
			// There are three ints per object in colors, and one name and one category per ID.
			SegmentationColors.FinishSegmentationColorsBuffer(fbw, SegmentationColors.CreateSegmentationColors(fbw, SegmentationColors.CreateIdsVectorBlock(fbw, objectIDs), SegmentationColors.CreateNamesVector(fbw, names), SegmentationColors.CreateCategoriesVector(fbw, categories), SegmentationColors.CreateColorsVectorBlock(fbw, colors)));
		}
		/// <summary>
		/// Initialize the colors array.
		/// </summary>
		protected override void ResizeArrays()
		{
			// The sizes must match the loops in GetData: one string each, three ints for colour.
			names = new StringOffset[objectIDs.Length];
			categories = new StringOffset[objectIDs.Length];
			colors = new int[objectIDs.Length * 3];
		}
	}
}
