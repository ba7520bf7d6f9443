using System;

namespace FBOutput
{
    #region ENUMS

    /// <summary>
    /// The extension type.
    /// </summary>
    public enum Extension : Byte
    {
        png = 1,
        jpg = 2,
    }

    /// <summary>
    /// The type of trajectory in a path.
    /// </summary>
    public enum PathState : Byte
    {
        complete = 1,
        partial = 2,
        invalid = 4
    }

    /// <summary>
    /// Whether a collision is new, has ended, or is continuing.
    /// </summary>
    public enum CollisionState : Byte
    {
        /// <summary>
        /// Sequential values 1–3, not bits, so these states are not combined.
        /// </summary>
        enter = 1,
        stay = 2,
        exit = 3
    }

    /// <summary>
    /// Unlike its Byte-backed neighbors this is int-backed, because _albedo (512) does not fit a
    /// byte. The bit 256 is unused.
    /// </summary>
    public enum PassMask
    {
        _img = 1,
        _id = 2,
        _category = 4,
        _mask = 8,
        _depth = 16,
        _normals = 32,
        _flow = 64,
        _depth_simple = 128,
        _albedo = 512
    };

    /// <summary>
    /// Describes an axis of a drive (motor axis).
    /// </summary>
    public enum DriveAxis : byte
    {
        x = 1,
        y = 2,
        z = 4
    }

    /// <summary>
    /// Severity of a dynamically-created message.
    /// </summary>
    public enum MessageType : byte
    {
        message = 1,
        warning = 2,
        error = 4
    }

    /// <summary>
    /// Type of a joint.
    /// </summary>
    public enum JointType : byte
    {
        /// <summary>
        /// none is 1, not 0, so default(JointType) matches no member.
        /// </summary>
        none = 1 << 0,
        fixed_joint = 1 << 1,
        revolute = 1 << 2,
        prismatic = 1 << 3,
        spherical = 1 << 4
    }
    #endregion
}
