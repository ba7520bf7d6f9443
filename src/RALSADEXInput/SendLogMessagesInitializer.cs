using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Sends the exceptions that the engine logs, such as those thrown by a command, as errors to
    /// the controller once it has subscribed with SendLogMessages.
    /// </summary>
    public class SendLogMessagesInitializer : MonoBehaviour
    {
        private void Awake()
        {
            Application.logMessageReceived += Log;
        }

        private void OnDestroy()
        {
            Application.logMessageReceived -= Log;
        }

        private void Log(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception)
                SendLogMessages.LogError(condition, typeof(SendLogMessagesInitializer));
        }
    }
}
