using System.Diagnostics.CodeAnalysis;

namespace RALSADEX
{
    namespace ImagePasses
    {
        /// <summary>
        /// Three bytes per color with no alpha. Struct fields are laid out in order r, g, b.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public struct Color24
        {
            public byte r;
            public byte g;
            public byte b;
        }
    }
}
