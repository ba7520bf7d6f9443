/*
 * Advances the simulation by a number of frames, stepping physics only while physics simulation is
 * switched on.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class StepPhysics : Command
    {
        public static System.Action onStep;

        public int frames;

        public override void Do()
        {
            for (int i = 0; i < frames; i++)
            {
                if (GlobalBooleanCommand<SimulatePhysics>.Instance.value)
                {
                    // Each step advances physics by one fixed time step, after which onStep
                    // listeners run.
                    Physics.Simulate(Time.fixedDeltaTime);
                    onStep?.Invoke();
                }
                // The frame counter advances even when physics is off.
                NetworkManager.IncrementFrame();
            }
            isDone = true;
        }
    }
}
