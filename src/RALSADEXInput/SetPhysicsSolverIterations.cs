/*
 * Sets the default number of solver iterations for physics bodies.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class SetPhysicsSolverIterations : Command
    {
        public int iterations = 12;

        public override void Do()
        {
            Physics.defaultSolverIterations = iterations;
            isDone = true;
        }
    }
}
