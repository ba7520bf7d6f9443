using UnityEngine;

namespace RALSADEX
{
    /// <summary>
    /// Turns IDs and tags into segmentation colours; the same input always gives the same colour.
    /// </summary>
    public static class ColorEncoding
    {
        /// <summary>
        /// The low 24 bits of the ID become the red, green and blue bytes.
        /// </summary>
        public static Color EncodeIDAsColor(int id)
        {
            return new Color32((byte)(id >> 16), (byte)(id >> 8), (byte)id, 255);
        }

        /// <summary>
        /// A stable hash (FNV-1a) of the tag, so a tag keeps its colour from run to run.
        /// </summary>
        public static Color EncodeTagAsColor(string tag)
        {
            uint hash = 2166136261;
            foreach (char c in tag)
            {
                hash = (hash ^ c) * 16777619;
            }
            return EncodeIDAsColor((int)hash);
        }
    }
}
