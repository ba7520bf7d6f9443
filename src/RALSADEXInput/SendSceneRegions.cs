using FlatBuffers;
using RALSADEX;

namespace RALSADEXInput
{
    public class SendSceneRegions : SendSingleDataCommand<SendSceneRegions>
    {
        protected override void GetData(FlatBufferBuilder fbb)
        {
            // Regions must be written between StartRegionsVector and EndVector with no other
            // object built in between, because they are structs stored inline.
            FBOutput.SceneRegions.StartRegionsVector(fbb, SimulationManager.Instance.sceneRoot.envData.Count);
            foreach (var envData in SimulationManager.Instance.sceneRoot.envData)
            {
	            // A local copy is made before the fields are read.
	            var envData1 = envData;
	            FBOutput.SceneRegion.CreateSceneRegion(fbb, envData1.id, 
		            envData1.center.x, envData1.center.y, envData1.center.z,
		            envData1.bounds.x, envData1.bounds.y, envData1.bounds.z);
            }
            VectorOffset regions = fbb.EndVector();

            FBOutput.SceneRegions.StartSceneRegions(fbb);
            FBOutput.SceneRegions.AddRegions(fbb, regions);
            FBOutput.SceneRegions.FinishSceneRegionsBuffer(fbb, FBOutput.SceneRegions.EndSceneRegions(fbb));
        }
    }
}
