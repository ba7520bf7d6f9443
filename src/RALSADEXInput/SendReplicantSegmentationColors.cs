using System.Linq;
using FBOutput;
using FlatBuffers;
using RALSADEX;
namespace RALSADEXInput
{
	/// <summary>
	/// This command tells Unity to send a list of replicant IDs and their corresponding segmentation colors to a controller.
	/// This command probably mostly modes won't need to use.
	/// The length of the ids array and the colors array are the same.
	/// </summary>
	public class SendReplicantSegmentationColors : SendSingleDataCommand<SendReplicantSegmentationColors>
	{
		/// <summary>
		/// All replicant IDs. The command caches this in Subscribe.
		/// </summary>
		private static int[] ids = new int[0];
		/// <summary>
		/// The segmentation colors of all replicants in the scene.
		/// </summary>
		private static int[] colors = new int[0];
		/// <summary>
		/// Cache replicant IDs and colors.
		/// </summary>
		protected sealed override void Subscribe()
		{
			// IDs and colours are static and computed only here, so they reflect the replicants
			// present when this subscribe ran.
			base.Subscribe();
			// Every CachedReplicantBase is included, whatever its concrete type.
			var replicants = SimulationManager.Instance.sceneRoot.GetCachedObjects().Where(co => co is CachedReplicantBase).Select(co => (CachedReplicantBase)co).ToArray();
			ids = replicants.Select(co => co.id).ToArray();
			// Each replicant uses three ints, so replicant i starts at 3 * i.
			colors = new int[ids.Length * 3];
			int c = 0;
			for (int i = 0; i < ids.Length; i++)
			{
				// Each channel is scaled from 0..1 to 0..255 and truncated. For example, 0.999
				// gives 254.
				colors[c] = (int)(replicants[i].color.r * 255);
				colors[c + 1] = (int)(replicants[i].color.g * 255);
				colors[c + 2] = (int)(replicants[i].color.b * 255);
				c += 3;
			}
		}
		/// <summary>
		/// Creates data and sends it to the controller.
		/// </summary>
		/// <param name="fbw">Used for FlatBuffers.</param>
		protected override void GetData(FlatBufferBuilder fbw)
		{
			// Each call sends the cached arrays unchanged; nothing is recomputed per frame.
			ReplicantSegmentationColors.FinishReplicantSegmentationColorsBuffer(fbw, ReplicantSegmentationColors.CreateReplicantSegmentationColors(fbw, ReplicantSegmentationColors.CreateIdsVectorBlock(fbw, ids), ReplicantSegmentationColors.CreateColorsVectorBlock(fbw, colors)));
		}
	}
}
