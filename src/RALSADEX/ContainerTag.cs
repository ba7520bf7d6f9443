/*
 * Tags are distinct powers of two, so they combine bitwise.
 */
namespace RALSADEX
{
    public enum ContainerTag
    {
        on = 1,
        inside = 2,
        enclosed = 4
    }
}
