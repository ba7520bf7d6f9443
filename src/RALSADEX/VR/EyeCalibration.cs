namespace RALSADEX.VR
{
    /// <summary>
    /// Method for calibrating a Fove eye tracker.
    /// </summary>
    public enum CalibrationMethod
    {
        /// <summary>
        /// Default is 0, so an unset value selects it. DefaultCalibration is a separate member with
        /// value 5.
        /// </summary>
        Default,
        OnePoint,
        Spiral,
        OnePointWithNoGlassesSpiralWithGlasses,
        ZeroPoint,
        DefaultCalibration
    }

    /// <summary>
    /// Enabled/disabled status for eye-by-eye calibration.
    /// </summary>
    public enum EyeByEyeCalibration
    {
        /// <summary>
        /// Default is 0 here too, so unset fields fall back to it.
        /// </summary>
        Default,
        Disabled,
        Enabled
    }

    /// <summary>
    /// Enabled/disabled status for eye torsion calibration.
    /// </summary>
    public enum EyeTorsionCalibration
    {
        Default,
        IfEnabled,
        Always
    }
}
