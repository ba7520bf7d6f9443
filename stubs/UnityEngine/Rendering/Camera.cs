// Stands in for the engine: a perspective camera with real matrices and screen points; a render is a blank image of the background colour.
using System;

namespace UnityEngine
{
    public enum StereoTargetEyeMask { None = 0, Left = 1, Right = 2, Both = 3 }

    public class Camera : Behaviour
    {
        // What the screen shows: the background colour of the last camera rendered to it.
        internal static Color32 screenColor = new Color32(0, 0, 0, 255);

        private float? fixedAspect;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Color backgroundColor { get; set; } = new Color(49 / 255f, 77 / 255f, 121 / 255f, 5 / 255f);
        public int cullingMask { get; set; } = -1;
        public StereoTargetEyeMask stereoTargetEye { get; set; } = StereoTargetEyeMask.Both;
        public RenderTexture targetTexture { get; set; }

        internal int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        internal int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect { get => fixedAspect ?? (pixelHeight == 0 ? 1f : pixelWidth / (float)pixelHeight); set => fixedAspect = value; }

        public Matrix4x4 projectionMatrix => Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);

        // World to view space; the camera looks down -z there.
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                var m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
                for (int c = 0; c < 4; c++) m[2, c] = -m[2, c];
                return m;
            }
        }

        // z of a viewport or screen point is the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return new Vector3(v.x / (v.z * t * aspect) * 0.5f + 0.5f, v.y / (v.z * t) * 0.5f + 0.5f, v.z);
        }

        private Vector3 ViewportToWorld(Vector3 position)
        {
            float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            var local = new Vector3((position.x * 2f - 1f) * position.z * t * aspect, (position.y * 2f - 1f) * position.z * t, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorld(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));

        // From the near plane, away from the camera's position.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
            return new Ray(origin, (origin - transform.position).normalized);
        }

        public void Render()
        {
            Color32 c = backgroundColor;
            if (targetTexture != null) Array.Fill(targetTexture.pixels, c);
            else screenColor = c;
        }
    }
}
