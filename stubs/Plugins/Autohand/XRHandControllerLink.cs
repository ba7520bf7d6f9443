// Stands in for Auto Hand's XR controller link demo script: controller buttons by XR usage, and sticks that are idle until a test moves them.
using System;
using UnityEngine;
using UnityEngine.XR;

namespace Autohand.Demo
{
    public class XRHandControllerLink : MonoBehaviour
    {
        public Vector2 primaryAxis;
        public Vector2 secondaryAxis;

        // The callers pass the project's copy of the demo's button enum; its names are the XR usages' names.
        public static InputFeatureUsage<bool> GetCommonButton(Enum button)
        {
            var name = button.ToString();
            return new InputFeatureUsage<bool>(char.ToUpperInvariant(name[0]) + name.Substring(1));
        }

        public Vector2 GetAxis2D(Enum axis)
        {
            var name = axis.ToString();
            return name == "primaryAxis" ? primaryAxis : name == "secondaryAxis" ? secondaryAxis : Vector2.zero;
        }
    }
}
