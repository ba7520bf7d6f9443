/*
 * Sets the global physics gravity; the default pulls down the y axis at 9.81.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class SetGravityVector : Command
    {
        public Vector3 gravity = new Vector3(0, -9.81f, 0);

        public override void Do()
        {
            Physics.gravity = gravity;
            isDone = true;
        }
    }
}
