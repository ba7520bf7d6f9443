/*
 * Changes the window resolution and every image synthesis size, including on inactive objects, and
 * publishes the size in static fields. Outside the editor the command finishes only once the
 * screen reports the new size.
 */
using UnityEngine;
using System.Collections;
using RALSADEX;

namespace RALSADEXInput
{
    public class SetScreenSize : Command
    {
        public int width = 256;
        public int height = 256;

        /// <summary>
        /// Static copies of the last requested size, for code that reads it without a command at
        /// hand.
        /// </summary>
        public static uint uwidth = 256;
        public static uint uheight = 256;

        public override void Do()
        {
            Screen.SetResolution(width, height, false);
            ImageSynthesis[] syntheses = Object.FindObjectsOfType<ImageSynthesis>(true);

            uwidth = (uint)width;
            uheight = (uint)height;

            for (int i = 0; i < syntheses.Length; i++)
            {
                syntheses[i].SetScreenSize(uwidth, uheight);
            }

            // The editor finishes at once.
            if (Application.isEditor)
            {
                isDone = true;
                return;
            }

            // The coroutine runs on the simulation manager because the command is not a
            // MonoBehaviour.
            SimulationManager.Instance.StartCoroutine(SetSize());
        }

        IEnumerator SetSize()
        {
            // Waits frame by frame until the resize has applied, so later commands see the new
            // size.
            while (Screen.width != width || Screen.height != height)
            {
                yield return Utils.eof;
            }
            isDone = true;
        }
    }
}
