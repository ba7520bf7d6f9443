/*
 * Registers a log listener that shuts the program down on the first exception, error or warning
 * that the enabled flags select. Only the latest registered command listens, and a static flag
 * stops a second shutdown.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class SetErrorHandling : Command
    {
        public bool error = true;
        public bool exception = true;
        public bool warning = false;

        private static SetErrorHandling instance;
        private static bool quit;

        public sealed override void Do()
        {
            // The previous handler is detached first, so only one listener stays active.
            if (instance != null)
            {
                Application.logMessageReceived -= instance.Log;
                instance = null;
            }
            instance = this;
            Application.logMessageReceived += Log;
            isDone = true;
        }

        private void Log(string condition, string stackTrace, LogType type)
        {
            // Set on the first shutdown, so later log messages cannot start another.
            if (quit)
            {
                return;
            }

            // Exceptions are checked first and call ForceQuit; errors and enabled warnings call
            // Quit(false).
            if (exception && type == LogType.Exception)
            {
                quit = true;
                NetworkManager.ForceQuit();
                return;
            }

            if ((error && type == LogType.Error) || (warning && type == LogType.Warning))
            {
                quit = true;
                NetworkManager.Quit(false);
                return;
            }
        }
    }
}
