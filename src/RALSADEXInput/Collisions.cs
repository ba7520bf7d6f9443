namespace RALSADEXInput
{
    /// <summary>
    /// There is no zero member, so default(CollisionType) is neither obj nor env.
    /// </summary>
    public enum CollisionType
    {
        // ralsadex-specific input
        obj = 1,
        env = 2,
    }

    /// <summary>
    /// Values 0–3 follow the order of UnityEngine.CollisionDetectionMode: Discrete, Continuous,
    /// ContinuousDynamic, ContinuousSpeculative.
    /// </summary>
    public enum DetectionMode
    {
        /// <summary>
        /// Enables discrete collision detection.
        /// </summary>
        discrete = 0,
        /// <summary>
        /// Enables continuous collision detection, using Minimum Translation Vector for each swept volume for better precision.
        /// </summary>
        continuous = 1,
        /// <summary>
        /// Enables continuous collision detection against dynamic objects only.
        /// </summary>
        continuous_dynamic = 2,
        /// <summary>
        /// Enables continuous collision detection, using linear interpolation for improved performance.
        /// </summary>
        continuous_speculative = 3,
    }
}
