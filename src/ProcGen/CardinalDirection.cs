/*
 * Directions are distinct powers of two, so they combine bitwise.
 */
namespace ProcGen
{
    public enum CardinalDirection
    {
        north = 1,
        south = 2,
        east = 4,
        west = 8
    }
}
