using FlatBuffers;

namespace RALSADEXInput
{
    /// <summary>
    /// Sends a list of model categories and then stops sending.
    /// </summary>
    public class SendCategories : SendSingleDataCommand<SendCategories>
    {
        protected override void GetData(FlatBufferBuilder fbb)
        {
            // The scene root writes the category data directly into the builder.
            RALSADEX.SimulationManager.Instance.sceneRoot.SendCategories(fbb);
        }
    }
}
