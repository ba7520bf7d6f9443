/*
 * once is 0, so an unset Frequency field reads as once.
 */
namespace RALSADEXInput
{
    public enum Frequency
    {
        once = 0,
        always = 1,
        never = 2
    }
}
