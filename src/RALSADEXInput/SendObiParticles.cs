/*
 * Hands the builder to ObiManager, which writes the particle data buffer itself.
 */
using FlatBuffers;
using RALSADEX;
using RALSADEX.Obi;

namespace RALSADEXInput
{
	public class SendObiParticles :SendSingleDataCommand<SendObiParticles>
	{
		protected override void GetData(FlatBufferBuilder fbb)
		{
			Singleton<ObiManager>.Instance.GetParticleData(ref fbb);
		}
	}
}
