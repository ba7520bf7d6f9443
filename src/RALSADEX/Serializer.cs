using UnityEngine;

namespace RALSADEX
{
    /// <summary>
    /// Flattens data into arrays for output.
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// Returns the x, y and z of each vector in order.
        /// </summary>
        public static float[] Serialize(Vector3[] vectors)
        {
            float[] floats = new float[vectors.Length * 3];
            for (int i = 0; i < vectors.Length; i++)
            {
                floats[i * 3] = vectors[i].x;
                floats[i * 3 + 1] = vectors[i].y;
                floats[i * 3 + 2] = vectors[i].z;
            }
            return floats;
        }
    }
}
