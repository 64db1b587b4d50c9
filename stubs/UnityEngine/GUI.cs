// Stand-in for the Unity engine: immediate-mode GUI that records the labels drawn each frame, no drawing.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        private static readonly List<string> _labels = new List<string>();

        public static IReadOnlyList<string> Labels => _labels;

        // The host calls this before the frame's OnGUI calls.
        internal static void BeginFrame()
        {
            _labels.Clear();
        }

        /// <summary>
        /// Stores only the text and draws nothing. Position and style are ignored, unlike Unity's
        /// GUI.Label, which draws on screen.
        /// </summary>
        public static void Label(Rect position, string text)
        {
            _labels.Add(text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            _labels.Add(text);
        }
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public TextAnchor alignment { get; set; }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
        public Texture2D background { get; set; }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public class Texture2D : Object
    {
        private static Texture2D _black;
        private readonly Color[] _pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public static Texture2D blackTexture => _black ??= new Texture2D(4, 4);

        public int width { get; }
        public int height { get; }

        public void SetPixel(int x, int y, Color color)
        {
            _pixels[y * width + x] = color;
        }

        /// <summary>
        /// Does nothing here, whereas Unity uploads the set pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }
    }
}
