/*
 * Declares arm sides and drive axes, each numbered implicitly from zero.
 */
namespace RALSADEX
{
    namespace Robotics
    {
        public enum Arm
        {
            left,
            right,
        }

        public enum DriveAxis
        {
            x,
            y,
            z,
        }
    }
}
