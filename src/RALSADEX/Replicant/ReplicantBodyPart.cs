/*
 * Names fourteen body parts with explicit contiguous values 0 to 13, sorted by name so left and
 * right variants sit next to each other.
 */
namespace RALSADEX.Replicant
{
    public enum ReplicantBodyPart
    {
        hand_l = 0,
        hand_r = 1,
        head = 2,
        lowerarm_l = 3,
        lowerarm_r = 4,
        lowerleg_l = 5,
        lowerleg_r = 6,
        spine_01 = 7,
        spine_02 = 8,
        spine_03 = 9,
        upperarm_l = 10,
        upperarm_r = 11,
        upperleg_l = 12,
        upperleg_r = 13
    }
}
