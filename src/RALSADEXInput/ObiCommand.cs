using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Base command for Obi commands.
    /// </summary>
    public abstract class ObiCommand : Command
    {

    }
}
