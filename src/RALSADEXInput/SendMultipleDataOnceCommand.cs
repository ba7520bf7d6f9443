/*
 * Lets a command write its output exactly once: Do subscribes to the network manager's output
 * event, and the handler removes itself after its first run.
 */
using NetMQ;

namespace RALSADEXInput
{
    public abstract class SendMultipleDataOnceCommand : Command
    {
        public int id;

        protected abstract void GetOutputData(ref NetMQMessage data);
        public sealed override void Do()
        {
            NetworkManager.getOutputData += Send;
            isDone = true;
        }

        private void Send(ref NetMQMessage data)
        {
            GetOutputData(ref data);
            // Unsubscribing here means a later output collection will not repeat this result.
            NetworkManager.getOutputData -= Send;
        }
    }
}
