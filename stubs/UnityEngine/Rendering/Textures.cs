// Stands in for the engine: textures with real pixel storage (rows bottom-up); PNG and JPG go through StbImageSharp and StbImageWriteSharp.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        internal Color32[] pixels = new Color32[0];
        internal int w, h;

        public int width => w;
        public int height => h;

        internal void Allocate(int width, int height)
        {
            w = Math.Max(0, width);
            h = Math.Max(0, height);
            pixels = new Color32[w * h];
        }

        internal override Object CloneObject()
        {
            var copy = (Texture)base.CloneObject();
            copy.pixels = (Color32[])pixels.Clone();
            return copy;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) => Allocate(width, height);

        /// <summary>
        /// Empty here; in Unity, Release frees the texture's GPU memory.
        /// </summary>
        public void Release() { }
        /// <summary>
        /// Always a new texture here; Unity may hand back one from its pool of released
        /// temporaries.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) => new RenderTexture(width, height, depthBuffer);
        public static void ReleaseTemporary(RenderTexture temp) => Destroy(temp);
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Allocate(width, height);
        }

        private Color32 Fit(Color32 c) => format == TextureFormat.RGB24 ? new Color32(c.r, c.g, c.b, 255) : c;

        public Color[] GetPixels() => Array.ConvertAll(pixels, c => (Color)c);
        public void SetPixels(Color[] colors)
        {
            for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = Fit(colors[i]);
        }

        // Copies from the active render texture, or from the screen (the colour of the last render to it).
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            var rt = RenderTexture.active;
            int sw = rt != null ? rt.width : Screen.width, sh = rt != null ? rt.height : Screen.height;
            int x0 = (int)source.x, y0 = (int)source.y;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = x0 + x, sy = y0 + y, dx = destX + x, dy = destY + y;
                    if (sx < 0 || sy < 0 || sx >= sw || sy >= sh || dx < 0 || dy < 0 || dx >= w || dy >= h) continue;
                    pixels[dy * w + dx] = Fit(rt != null ? rt.pixels[sy * sw + sx] : Camera.screenColor);
                }
            }
        }

        /// <summary>
        /// Empty here, because pixels are read straight from the array; in Unity, Apply uploads
        /// pixel changes to the GPU.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        // Takes top-down RGBA rows, as the image codecs give them.
        internal void Load(int width, int height, byte[] rgba)
        {
            Allocate(width, height);
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int i = ((h - 1 - y) * w + x) * 4;
                    pixels[y * w + x] = Fit(new Color32(rgba[i], rgba[i + 1], rgba[i + 2], rgba[i + 3]));
                }
            }
        }

        internal byte[] Rows(int comps)
        {
            var data = new byte[w * h * comps];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    var c = pixels[y * w + x];
                    int i = ((h - 1 - y) * w + x) * comps;
                    data[i] = c.r;
                    data[i + 1] = c.g;
                    data[i + 2] = c.b;
                    if (comps == 4) data[i + 3] = c.a;
                }
            }
            return data;
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data) => LoadImage(tex, data, false);
        /// <summary>
        /// Here the texture keeps its format and markNonReadable is ignored; in Unity, LoadImage
        /// makes PNG data RGBA32 and JPG data RGB24.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            ImageResult image;
            try { image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            tex.Load(image.Width, image.Height, image.Data);
            return true;
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            bool alpha = tex.format != TextureFormat.RGB24;
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WritePng(tex.Rows(alpha ? 4 : 3), tex.width, tex.height,
                    alpha ? StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha : StbImageWriteSharp.ColorComponents.RedGreenBlue, stream);
                return stream.ToArray();
            }
        }

        public static byte[] EncodeToJPG(this Texture2D tex) => EncodeToJPG(tex, 75);
        public static byte[] EncodeToJPG(this Texture2D tex, int quality)
        {
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WriteJpg(tex.Rows(3), tex.width, tex.height, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream, quality);
                return stream.ToArray();
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
    }
}
