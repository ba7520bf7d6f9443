/*
 * Shows or hides every roof object that the scenes manager has recorded.
 */
namespace RALSADEXInput
{
    public class SetFloorplanRoof : Command
    {
        public bool show = true;

        public override void Do()
        {
            // With no roof objects recorded, the loop does nothing.
            for (int i = 0; i < RALSADEX.RALSADEXScenesManager.roof.Length; i++)
            {
                RALSADEX.RALSADEXScenesManager.roof[i].SetActive(show);
            }
            isDone = true;
        }
    }
}
