/*
 * An Autohand rig that exposes the left and right controller links and button listeners as fields
 * for other code to read. It adds no behaviour of its own.
 */
using Autohand.Demo;
using UnityEngine;

namespace RALSADEX.VR
{
    public class OculusTouchRig: AutohandRig
    {
        [Header("Controller Links")]
        public XRHandControllerLink leftControllerLink;
        public XRHandControllerLink rightControllerLink;

        [Header("Button listeners")]
        public OculusTouchButtonListener leftButtonListener;
        public OculusTouchButtonListener rightButtonListener;
    }
}
