/*
 * Tags an object with a male or female gender.
 */
using UnityEngine;

namespace RALSADEX
{
    public class SMPLGender : MonoBehaviour
    {
        public Gender gender;

        public enum Gender
        {
            male,
            female
        }
    }
}
