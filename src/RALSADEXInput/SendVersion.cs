/*
 * Writes a fixed-length payload into output starting at index 8. It writes one byte that is 0 in
 * the editor and 1 in a build, then one byte with the length of the application version, then the
 * UTF-8 bytes of the application version followed by those of the Unity version.
 */
using System;
using System.Text;
using UnityEngine;

namespace RALSADEXInput
{
    public class SendVersion : SendFixedLengthDataCommand<SendVersion>
    {
        public bool log = true;

        private string version;
        private string unityVersion;

        protected override int GetOutputLength()
        {
            version = Application.version;
            unityVersion = Application.unityVersion;
            // Two bytes for the editor flag and the version length, plus one byte per character of
            // each string; this method also caches both strings for SetOutputOnSubscribe.
            return 2 + version.Length + unityVersion.Length;
        }

        protected override void SetOutputOnSubscribe()
        {
            output[8] = (byte)(Application.isEditor ? 0 : 1);
            // Write the length of the string.
            output[9] = (byte)version.Length;
            // Write the strings.
            CopyString(version, 10);
            // Append the Unity version.
            CopyString(unityVersion, 10 + version.Length);

            if (log)
                Debug.Log("RALSADEX v" + version);
        }

        protected override string GetPrefix()
        {
            return "vers";
        }

        protected override void SetOutputOnUpdate()
        {
        }

        protected override void OnSubscribeBeforeSetOutput()
        {
        }

        private void CopyString(string s, int i)
        {
            var b = Encoding.UTF8.GetBytes(s);
            Buffer.BlockCopy(b, 0, output, i, b.Length);
        }
    }
}
