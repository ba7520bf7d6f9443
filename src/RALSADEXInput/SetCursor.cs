/*
 * Sets cursor visibility and whether it is locked to the window centre; false unlocks it.
 */
using UnityEngine;

namespace RALSADEXInput
{
    public class SetCursor : Command
    {
        public bool visible = true;
        public bool locked;

        public override void Do()
        {
            Cursor.visible = visible;
            Cursor.lockState = locked ? CursorLockMode.Locked : CursorLockMode.None;
            isDone = true;
        }
    }
}
