/*
 * Groups Obi-related enums for emitter sampling, material combining, force modes, tether particle
 * groups and backend choice, plus a TetherType struct that holds an object id and a static flag.
 */
namespace RALSADEX
{
    namespace Obi
    {
        public enum EmitterSamplingMethod
        {
            surface,
            volume,
        }

        public enum MaterialCombineMode
        {
            average,
            minimum,
            multiply,
            maximum,
        }

        public enum ForceMode
        {
            force = 0,
            impulse = 1,
            velocity = 2,
            /// <summary>
            /// Values 3 and 4 are skipped, so casting either integer gives an unnamed ForceMode.
            /// </summary>
            acceleration = 5,
        }

        public enum TetherParticleGroup
        {
            four_corners = 0,
            north_corners = 1,
            south_corners = 2,
            east_corners = 3,
            west_corners = 4,
            north_edge = 5,
            south_edge = 6,
            east_edge = 7,
            west_edge = 8,
            center = 9,
        }

        public enum ObiBackend {
            burst,
            oni,
        }

        public struct TetherType
        {
            public int object_id;
            public bool is_static;
        }
    }
}
