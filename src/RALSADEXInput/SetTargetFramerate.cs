/*
 * Sets the target frame rate for the application.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class SetTargetFramerate : Command
    {
        public int framerate = 1000;

        public override void Do()
        {
            Application.targetFrameRate = framerate;
            isDone = true;
        }
    }
}
