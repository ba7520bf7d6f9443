using RALSADEXInput;
using UnityEngine;
using System.Diagnostics;

namespace RALSADEX
{
    /// <summary>
    /// Singleton that manages a separate process like ffmpeg.
    /// Starts a process using the given args, and kills the process when loading a scene or making a socket connection.
    /// </summary>
    public class VideoCaptureManager : Singleton<VideoCaptureManager>
    {
        /// <summary>
        /// The ASCII code for 'q'.
        /// </summary>
        private const byte Q = 113;
        private Process process;
        
        /// <summary>
        /// Start the ffmpeg process.
        /// </summary>
        /// <param name="ffmpeg">The ffmpeg exectuable path. This should be ffmpeg.exe or the path to the ffmpeg executable, and cannot be empty.</param>
        /// <param name="args">The of arguments to pass to ffmpeg. This can be empty, but args must not be null.</param>
        public void StartProcess(string ffmpeg, string args)
        {
            // Only one process runs at a time; any previous one is stopped first.
            StopProcess();

            process = new Process();

            process.StartInfo.FileName = ffmpeg;
            process.StartInfo.Arguments = args;
            
            // Pipe shell commands.
            process.StartInfo.UseShellExecute = false;          
            // Needed so StopProcess can send the quit key through stdin.
            process.StartInfo.RedirectStandardInput = true;
            process.StartInfo.CreateNoWindow = true;
            process.EnableRaisingEvents = false;

            // Start process.
            try
            {
                // Assert that the file did start.
                if (!process.Start())
                {
                    SendLogMessages.LogError("Failed to start ffmpeg process: " + ffmpeg + " " + args, GetType());
                }
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                SendLogMessages.LogError(e.Message, GetType());
                process = null;
            }

        }

        public void StopProcess()
        {
            if (process is null)
                return;
            
            // Kill process if it exists.
            if (!process.HasExited)
            {
                // ffmpeg responds to q the same as CTRL + C.
                process.StandardInput.BaseStream.WriteByte(Q);
                process.StandardInput.BaseStream.Flush();
            }
            // Close releases the handle but doesn't wait for the process to finish.
            process.Close();
            process = null;
        }

        private void OnDestroy()
        {
            StopProcess();
        }

        private void OnApplicationQuit()
        {
            StopProcess();
        }
    }
}
