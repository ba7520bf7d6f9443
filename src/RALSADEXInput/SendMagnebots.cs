using FlatBuffers;
using FBOutput;
using System.Linq;
using System.Collections.Generic;
using NetMQ;

namespace RALSADEXInput
{
    /// <summary>
    /// Send Magnebot data, such as the position of the top and the IDs of held objects.
    /// </summary>
    public class SendMagnebots : SendDataCommand<SendMagnebots>
    {
        /// <summary>If IDs.Count > 0, only send Magnebot data for avatars IDs in this list.</summary>
        public List<int> ids = new List<int>();

        /// <summary>Output all Magnebot data.</summary>
        /// <param name="data">The NetMQ message.</param>
        protected sealed override void GetOutputData(ref NetMQMessage data)
        {
            // An empty ids list means every Magnebot in the scene is reported.
            foreach (var id in RALSADEX.SimulationManager.Instance.sceneRoot.magnebots.Keys)
            {
                if (ids.Count != 0 && !ids.Contains(id))
                    continue;
                // Each Magnebot is serialized as its own message frame with a fresh builder.
                var fb = new FlatBufferBuilder(1);
                // Vectors must be created before StartMagnebot, because FlatBuffers cannot build
                // nested objects while a table is open.
                var heldLeft = Magnebot.CreateHeldLeftVectorBlock(fb, RALSADEX.SimulationManager.Instance.sceneRoot.magnebots[id].magnebot.magnetLeft.heldObjectIDsArray);
                var heldRight = Magnebot.CreateHeldRightVectorBlock(fb, RALSADEX.SimulationManager.Instance.sceneRoot.magnebots[id].magnebot.magnetRight.heldObjectIDsArray);
                Magnebot.StartMagnebot(fb);
                Magnebot.AddId(fb, id);
                Magnebot.AddHeldLeft(fb, heldLeft);
                Magnebot.AddHeldRight(fb, heldRight);
                // The top position is written inline as a struct while the table is open.
                Magnebot.AddTop(fb, Vector3.CreateVector3(fb,
                    RALSADEX.SimulationManager.Instance.sceneRoot.magnebots[id].magnebot.top.position.x,
                    RALSADEX.SimulationManager.Instance.sceneRoot.magnebots[id].magnebot.top.position.y,
                    RALSADEX.SimulationManager.Instance.sceneRoot.magnebots[id].magnebot.top.position.z));
                Magnebot.FinishMagnebotBuffer(fb, Magnebot.EndMagnebot(fb));
                data.Append(fb.SizedByteArray());
            }
        }
    }
}
