namespace RALSADEX.VR
{
    /// <summary>
    /// Implicit values 0–4 in declaration order, so reordering changes each rig's number.
    /// </summary>
    public enum VrRigType
    {
        oculus_touch_robot_hands,
        oculus_touch_human_hands,
        oculus_leap_motion,
        fove_leap_motion,
        htc_vive_human_hands
    }
}
