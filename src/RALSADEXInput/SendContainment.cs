/*
 * Appends containment data to each outgoing message: every container shape of every cached scene
 * object writes its own entries.
 */
using NetMQ;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Send per-frame containment data.
    /// </summary>
    public class SendContainment : SendDataCommand<SendContainment>
    {
        protected override void GetOutputData(ref NetMQMessage data)
        {
            foreach (var o in SimulationManager.Instance.sceneRoot.GetCachedObjects())
            {
                // Objects with no container shapes add nothing.
                foreach (var c in o.containerShapes)
                {
                    c.GetData(ref data);
                }
            }
        }
    }
}
