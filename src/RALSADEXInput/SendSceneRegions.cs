/*
 * Sends the id, center and bounds of every region in the scene root's environment data as one
 * table holding a vector of inline structs.
 */
using FlatBuffers;
using RALSADEX;

namespace RALSADEXInput
{
    public class SendSceneRegions : SendSingleDataCommand<SendSceneRegions>
    {
        protected override void GetData(FlatBufferBuilder fbb)
        {
            // Struct elements are written between StartRegionsVector and EndVector. Because the
            // builder writes back to front, the regions end up in reverse of envData order.
            FBOutput.SceneRegions.StartRegionsVector(fbb, SimulationManager.Instance.sceneRoot.envData.Count);
            foreach (var envData in SimulationManager.Instance.sceneRoot.envData)
            {
	            FBOutput.SceneRegion.CreateSceneRegion(fbb, envData.id, 
		            envData.center.x, envData.center.y, envData.center.z,
		            envData.bounds.x, envData.bounds.y, envData.bounds.z);
            }
            VectorOffset regions = fbb.EndVector();

            FBOutput.SceneRegions.StartSceneRegions(fbb);
            FBOutput.SceneRegions.AddRegions(fbb, regions);
            FBOutput.SceneRegions.FinishSceneRegionsBuffer(fbb, FBOutput.SceneRegions.EndSceneRegions(fbb));
        }
    }
}
