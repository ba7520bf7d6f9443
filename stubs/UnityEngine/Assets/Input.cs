// Stands in for the engine: keyboard and mouse input and GUI events, read from the player's standard input, one event a line:
//   key W down, key W up      a key by its KeyCode name (mouse buttons are Mouse0, Mouse1, Mouse2)
//   axis Mouse X 1.5          an axis' value, held until the next
//   mouse 100 50              the mouse position in pixels
//   scroll 0 1                the scroll delta, for one frame
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<KeyCode, (bool down, int frame)> keys = new Dictionary<KeyCode, (bool, int)>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();

        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0f;
        public static bool GetKey(KeyCode key) => State(key).down;
        public static bool GetKeyDown(KeyCode key) => State(key) is var s && s.down && s.frame == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => State(key) is var s && !s.down && s.frame == Time.frameCount;
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        /// <summary>Reads the events from standard input as they come.</summary>
        internal static void Listen() => new System.Threading.Thread(() =>
        {
            for (string line; (line = Console.In.ReadLine()) != null;) lines.Enqueue(line);
        }) { IsBackground = true }.Start();

        /// <summary>At the start of a frame: the events that came since the last one apply (a key's change counts in this frame).</summary>
        internal static void Read()
        {
            mouseScrollDelta = Vector2.zero;
            while (lines.TryDequeue(out var line))
            {
                var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
                try
                {
                    switch (w[0])
                    {
                        case "key":
                            var key = Enum.Parse<KeyCode>(w[1]);
                            if (GetKey(key) != (w[2] == "down")) keys[key] = (w[2] == "down", Time.frameCount);
                            break;
                        case "axis": axes[string.Join(" ", w, 1, w.Length - 2)] = F(w.Length - 1); break;
                        case "mouse": mousePosition = new Vector3(F(1), F(2), 0); break;
                        case "scroll": mouseScrollDelta = new Vector2(F(1), F(2)); break;
                        default: throw new FormatException();
                    }
                }
                catch (Exception)
                {
                    Debug.LogWarning("Unreadable input: " + line);
                }
            }
        }

        /// <summary>This frame's key events, as OnGUI gets them: a key down while a key is down (a held key repeats), a key up on the frame it goes up.</summary>
        internal static List<Event> Events() => keys.Where(k => k.Key < KeyCode.Mouse0 && (k.Value.down || k.Value.frame == Time.frameCount))
            .Select(k => new Event { type = k.Value.down ? EventType.KeyDown : EventType.KeyUp, keyCode = k.Key }).ToList();

        private static (bool down, int frame) State(KeyCode key) => keys.TryGetValue(key, out var s) ? s : (false, -1);
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

    public sealed class Event
    {
        /// <summary>The event being handled; a layout event while there is no input.</summary>
        public static Event current { get; internal set; } = new Event { type = EventType.Layout };

        public EventType type { get; set; }
        public KeyCode keyCode { get; set; }
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39, LeftParen = 40,
        RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, RightCommand = 309, LeftCommand = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313,
        Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }
}
