using System.Linq;
using UnityEngine;

namespace RALSADEX
{
    /// <summary>
    /// Renders the passes of a camera at the image size that SetScreenSize gives: the image, and an
    /// ID pass of segmentation colours.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class ImageSynthesis : MonoBehaviour
    {
        private const string OBJECT_COLOR = "_ObjectColor";

        private Camera imgCamera;
        private uint width = RALSADEXInput.SetScreenSize.uwidth;
        private uint height = RALSADEXInput.SetScreenSize.uheight;

        public Camera ImgCamera
        {
            get
            {
                if (imgCamera == null)
                {
                    imgCamera = GetComponent<Camera>();
                }
                return imgCamera;
            }
        }

        public void SetScreenSize(uint width, uint height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Renders the camera to a texture of the image size and returns it as a PNG.
        /// </summary>
        public byte[] RenderImage()
        {
            RenderTexture rt = RenderTexture.GetTemporary((int)width, (int)height, 24);
            RenderTexture target = ImgCamera.targetTexture;
            ImgCamera.targetTexture = rt;
            ImgCamera.Render();
            ImgCamera.targetTexture = target;

            RenderTexture active = RenderTexture.active;
            RenderTexture.active = rt;
            Texture2D tex = new Texture2D((int)width, (int)height, TextureFormat.RGB24, false);
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();
            RenderTexture.active = active;
            RenderTexture.ReleaseTemporary(rt);

            byte[] png = tex.EncodeToPNG();
            Destroy(tex);
            return png;
        }

        /// <summary>
        /// The renderers that the camera's culling mask lets through.
        /// </summary>
        public Renderer[] GetRenderers()
        {
            return FindObjectsOfType<Renderer>().Where(r => r.enabled && (ImgCamera.cullingMask & (1 << r.gameObject.layer)) != 0).ToArray();
        }

        /// <summary>
        /// The segmentation colour of a renderer in the ID pass; black if it has none.
        /// </summary>
        public static Color GetObjectColor(Renderer renderer)
        {
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            renderer.GetPropertyBlock(block);
            Color color = block.GetColor(OBJECT_COLOR);
            color.a = 1;
            return color;
        }

        /// <summary>
        /// The ID pass, drawn plainly: each pixel's ray hits the bounds boxes of the renderers and
        /// keeps the nearest one. Returns per pixel (rows bottom-up) the index of that renderer, or -1.
        /// A box that holds the camera isn't seen, as its faces point away.
        /// </summary>
        public int[] RenderIdPass(Renderer[] renderers)
        {
            Bounds[] bounds = renderers.Select(r => r.bounds).ToArray();
            Vector3 origin = ImgCamera.transform.position;
            Quaternion rotation = ImgCamera.transform.rotation;
            float tan = Mathf.Tan(ImgCamera.fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = width / (float)height;
            int[] pass = new int[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // The ray's length along the view axis is 1, so a hit's distance is its depth.
                    Vector3 direction = rotation * new Vector3(((x + 0.5f) / width * 2 - 1) * tan * aspect, ((y + 0.5f) / height * 2 - 1) * tan, 1);
                    float nearest = ImgCamera.farClipPlane;
                    int hit = -1;
                    for (int i = 0; i < bounds.Length; i++)
                    {
                        if (HitBox(bounds[i], origin, direction, out float depth) && depth >= ImgCamera.nearClipPlane && depth < nearest)
                        {
                            nearest = depth;
                            hit = i;
                        }
                    }
                    pass[y * width + x] = hit;
                }
            }
            return pass;
        }

        /// <summary>
        /// Where a ray from outside the box enters it.
        /// </summary>
        private static bool HitBox(Bounds box, Vector3 origin, Vector3 direction, out float enter)
        {
            enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(direction[i]) < 1e-8f)
                {
                    if (origin[i] < box.min[i] || origin[i] > box.max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t0 = (box.min[i] - origin[i]) / direction[i];
                float t1 = (box.max[i] - origin[i]) / direction[i];
                enter = Mathf.Max(enter, Mathf.Min(t0, t1));
                exit = Mathf.Min(exit, Mathf.Max(t0, t1));
            }
            return enter > 0 && enter <= exit;
        }
    }
}
