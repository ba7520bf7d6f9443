using FBOutput;
using FlatBuffers;
using RALSADEX;
using UnityEngine.Rendering.PostProcessing;
namespace RALSADEXInput
{
	/// <summary>
	/// This command tells Unity to send the current post-processing effects settings to the controller.
	/// </summary>
	public class SendPostProcess : SendSingleDataCommand<SendPostProcess>
	{
		/// <summary>
		/// Creates data for this command.
		/// </summary>
		/// <param name="fbw">Used for FlatBuffers.</param>
		protected override void GetData(FlatBufferBuilder fbw)
		{
			// The shared profile is read fresh on every call, so changes made since the last frame
			// are reported.
			PostProcessProfile profile = SimulationManager.Instance.postProcessVolume.profile;
			// GetSetting returns the profile's setting instance. Reading its fields assumes all
			// five effects are present in the profile.
			AmbientOcclusion ao = profile.GetSetting<AmbientOcclusion>();
			DepthOfField dof = profile.GetSetting<DepthOfField>();
			ColorGrading cg = profile.GetSetting<ColorGrading>();
			ScreenSpaceReflections ssr = profile.GetSetting<ScreenSpaceReflections>();
			Vignette vignette = profile.GetSetting<Vignette>();
			// The argument order must match the PostProcess schema's field order, or values land
			// in the wrong fields.
			PostProcess.FinishPostProcessBuffer(fbw, PostProcess.CreatePostProcess(fbw, 
				SimulationManager.Instance.postProcessVolume.enabled,
				ao.intensity,
				ao.thicknessModifier,
				dof.aperture,
				dof.focusDistance,
				cg.contrast,
				cg.postExposure,
				cg.saturation,
				ssr.active,
				vignette.active));
		}
	}
}
