/*
 * Keeps one shared download-timeout setting; running the command copies its values into the shared
 * Instance, which holds the settings that apply.
 */
namespace RALSADEXInput
{
    public class SetDownloadTimeout : Command
    {
        private static SetDownloadTimeout instance;
        public static SetDownloadTimeout Instance
        {
            get
            {
                // The shared object is created on first use with a 1800 timeout and retry on.
                if (instance == null)
                {
                    instance = new SetDownloadTimeout();
                    instance.timeout = 1800;
                }
                return instance;
            }
        }

        public int timeout = 1800;
        public bool retry = true;

        public override void Do()
        {
            // Writes into the shared Instance, not this command object.
            Instance.timeout = timeout;
            Instance.retry = retry;
            isDone = true;
        }
    }
}
