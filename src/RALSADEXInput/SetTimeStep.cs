/*
 * Sets the physics fixed time step in seconds.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class SetTimeStep : Command
    {
        public float time_step = 0.01f;

        public override void Do()
        {
            Time.fixedDeltaTime = time_step;
            isDone = true;
        }
    }
}
