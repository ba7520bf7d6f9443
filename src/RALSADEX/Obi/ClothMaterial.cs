using UnityEngine;

namespace RALSADEX.Obi
{
    /// <summary>
    /// Cloth physics and look settings.
    /// </summary>
    public class ClothMaterial
    {
        /// The stretch compliance in meters/newton. 0 = infinitely stiff, ∞ = infinitely soft.
        public float stretch_compliance;

        /// How much stretching should be scaled relative to the cloth's existing resting length.
        public float stretching_scale = 1f;

        /// How much compression can this cloth resist before collapsing on itself? (can't be set to 0
        public float max_compression;

        /// The bend compliance in radians/newton. 0 = infinitely stiff, ∞ = infinitely soft.
        public float bend_compliance;

        /// What's the maximum amount of bending allowed for this cloth's constraints?
        public float max_bending = 0.05f;

        /// How much pressure is exerted radially by this cloth when it's inflated?
        public float pressure = 1f;

        /// The air drag applied to this cloth.
        public float drag = 0.05f;

        /// The air lift applied to this cloth.
        public float lift = 0.05f;

        /// How the cloth looks.
        public string visual_material;
        /// How smooth it looks.
        public float visual_smoothness;
        /// How the UV map is scaled.
        public Vector2 texture_scale = Vector2.one;

        /// How much weight each square meter of cloth has.
        public float mass_per_square_meter = 1;
    }
}
