/*
 * Lists selectable controller axes, 2D axes and buttons for input mapping, and each enum ends with
 * a none member.
 */
using Oculus;
using UnityEngine;

namespace Autohand.Demo
{
    public enum CommonAxis
    {
        trigger, grip, none,
    }

    public enum Common2DAxis
    {
        primaryAxis, secondaryAxis, none,
    }

    public enum CommonButton
    {
        gripButton, menuButton, primaryButton, secondaryButton, triggerButton,
        primary2DAxisClick, primary2DAxisTouch,
        secondary2DAxisClick, secondary2DAxisTouch,
        /// <summary>
        /// Implicit numbering makes none equal 11 here but 2 in both axis enums.
        /// </summary>
        primaryTouch, secondaryTouch, none,
    }
}
