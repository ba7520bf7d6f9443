/*
 * Asks the network manager to quit, passing true.
 */
namespace RALSADEXInput
{
    public class Terminate : Command
    {
        public override void Do()
        {
            NetworkManager.Quit(true);
            isDone = true;
        }
    }
}
