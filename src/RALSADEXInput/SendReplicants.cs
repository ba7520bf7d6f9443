using FBOutput;
using FlatBuffers;
using RALSADEX;
using UnityEngine;
namespace RALSADEXInput
{
	/// <summary>
	/// This command tells Unity to send the id, name, model, and avatar data about replicant(s) in the scene to a controller.
	/// A replicant is an actor that can move and be controlled by the agent.
	/// </summary>
	public class SendReplicants : SendReplicantsCommand<CachedReplicant>
	{
		/// <summary>
		/// The number of body parts.
		/// </summary>
		protected override int GetNumBodyParts()
		{
			// This must equal the body-part count that the base command expects for
			// CachedReplicant.
			return CachedReplicant.NUM_BODY_PARTS;
		}
	}
}
