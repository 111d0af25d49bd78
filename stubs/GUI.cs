// Stand-in for the Unity engine's immediate-mode GUI (part of the engine stand-in): draws nothing,
// records each control (kind, rect, text or texture name) for the host to print. A tap goes to the
// first button or slider drawn in the frame whose rect holds it.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum TextAnchor { MiddleCenter }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public bool wordWrap;
        public float fixedHeight;

        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap; fixedHeight = other.fixedHeight; }
    }

    public class GUISkin
    {
        public GUIStyle box = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle horizontalScrollbarThumb = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static Color contentColor = Color.white;
        public static bool enabled = true;
        /// <summary>What was drawn in the last frame, one line a control.</summary>
        public static readonly List<string> drawn = new List<string>();
        internal static bool taken;

        /// <summary>The touch in GUI pixels, origin top left.</summary>
        static Vector2 Pointer => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

        static bool Take(Rect rect, bool held)
        {
            if (taken || !(held ? Input.touching : Input.touchBegan) || !rect.Contains(Pointer)) return false;
            return taken = true;
        }

        static void Draw(string kind, Rect rect, string text) => drawn.Add(kind + " " + rect + " " + text);

        public static bool Button(Rect rect, string text, GUIStyle style = null)
        {
            Draw("Button", rect, text);
            return Take(rect, false);
        }

        public static bool Button(Rect rect, Texture image, GUIStyle style = null) => Button(rect, image ? image.name : "", style);

        public static void Label(Rect rect, string text, GUIStyle style = null) => Draw("Label", rect, text);

        public static void Box(Rect rect, string text, GUIStyle style = null) => Draw("Box", rect, text);

        public static void DrawTexture(Rect rect, Texture image) => Draw("Texture", rect, image ? image.name : "");

        /// <summary>The value under a touch in it, else the value given.</summary>
        public static float HorizontalSlider(Rect rect, float value, float min, float max, GUIStyle slider, GUIStyle thumb)
        {
            if (Take(rect, true)) value = min + (Pointer.x - rect.x) / rect.width * (max - min);
            Draw("Slider", rect, value.ToString("F2", CultureInfo.InvariantCulture));
            return value;
        }
    }
}
