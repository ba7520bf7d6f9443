// Stands in for the engine: canvases, rect transforms and UI graphics, which hold their values; nothing is drawn.
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Font : Object { }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

        public Sprite sprite { get; set; }
        public Type type { get; set; }
    }

    public class Text : MaskableGraphic
    {
        // Plain text metrics: an average glyph is half the font size wide, a line 1.15 font sizes high.
        private const float GlyphWidth = 0.5f, LineHeight = 1.15f;

        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public string text { get; set; } = "";
        public bool supportRichText { get; set; } = true;

        private string[] Lines() => (supportRichText ? Regex.Replace(text ?? "", "<[^>]*>", "") : text ?? "").Split('\n');
        public float preferredWidth => Lines().Max(l => l.Length) * fontSize * GlyphWidth;
        public float preferredHeight => Lines().Length * fontSize * LineHeight;
    }
}

// An empty namespace does not reach other assemblies; a type in it does.
namespace UnityEngine.U2D
{
    internal static class NamespaceMarker { }
}
