/*
 * Engine stand-in (not Unity): the immediate-mode GUI records what each frame draws (a renderer
 * is not rebuilt); GUI.Button answers true when the frame's tap ends inside it.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /// <summary>One thing the GUI drew this frame, in screen pixels (top-left origin).</summary>
    public sealed class GuiDraw
    {
        public string Kind, Name, Text;
        public Rect Rect;
        public override string ToString()
        {
            return Kind + " " + (Name ?? "") + (Text != null ? "\"" + Text + "\"" : "") + " " + Rect;
        }
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyle
    {
        public int fontSize;

        public Vector2 CalcSize(GUIContent content)
        {
            // The size is estimated from the character count instead of measured with the font as
            // Unity does: "Hi" at fontSize 20 gives 2 × 20 × 0.55 = 22 wide and 20 × 1.25 = 25
            // high.
            int size = fontSize > 0 ? fontSize : 13;
            string plain = GUI.Plain(content.text);
            return new Vector2(plain.Length * size * 0.55f, size * 1.25f);
        }
    }

    public class GUISkin : Object { }

    public static class GUI
    {
        private static readonly Stack<Vector2> offsets = new Stack<Vector2>();
        private static readonly HashSet<string> pressed = new HashSet<string>();
        /// <summary>What the last OnGUI pass drew.</summary>
        public static readonly List<GuiDraw> Drawn = new List<GuiDraw>();
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static int depth;
        public static GUISkin skin;

        internal static void Reset() { BeginFrame(); }

        internal static void BeginFrame()
        {
            Touch? t = Input.Current;
            if (t.HasValue && t.Value.phase == TouchPhase.Began) pressed.Clear();
            Drawn.Clear();
            offsets.Clear();
            offsets.Push(Vector2.zero);
            color = Color.white;
            matrix = Matrix4x4.identity;
        }

        internal static string Plain(string text) { return Regex.Replace(text ?? "", "<[^>]*>", ""); }

        private static Rect Place(Rect r)
        {
            Vector2 o = offsets.Count > 0 ? offsets.Peek() : Vector2.zero;
            Vector3 p = matrix.MultiplyPoint(new Vector3(r.x + o.x, r.y + o.y, 0));
            return new Rect(p.x, p.y, r.width, r.height);
        }

        private static void Record(string kind, string name, string text, Rect rect)
        {
            Drawn.Add(new GuiDraw { Kind = kind, Name = name, Text = text, Rect = Place(rect) });
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            if (image == null)
            {
                Debug.LogWarning("GUI.DrawTexture: texture is null");
                return;
            }
            Record("texture", image.Label, null, position);
        }

        public static void Label(Rect position, string text) { Label(position, text, null); }

        /// <summary>
        /// The style is ignored, so font size and alignment do not change what is recorded.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { Record("label", null, Plain(text), position); }

        /// <summary>Clicked when the frame's touch ends inside it and began inside it too.</summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Record("button", null, Plain(text), position);
            Touch? t = Input.Current;
            if (!t.HasValue) return false;
            Rect placed = Place(position);
            bool inside = placed.Contains(new Vector2(t.Value.position.x, Screen.height - t.Value.position.y));
            if (t.Value.phase == TouchPhase.Began && inside) pressed.Add(placed.ToString());
            return t.Value.phase == TouchPhase.Ended && inside && pressed.Contains(placed.ToString());
        }

        public static void BeginGroup(Rect position)
        {
            Vector2 o = offsets.Peek();
            offsets.Push(new Vector2(o.x + position.x, o.y + position.y));
        }

        public static void EndGroup() { if (offsets.Count > 1) offsets.Pop(); }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            return BeginScrollView(position, scrollPosition, viewRect);
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            Vector2 o = offsets.Peek();
            // Scroll views here only shift later rectangles by the scroll position; they don't
            // clip to position or take scroll input as Unity does, and the scroll position comes
            // back unchanged.
            offsets.Push(new Vector2(o.x + position.x - scrollPosition.x, o.y + position.y - scrollPosition.y));
            return scrollPosition;
        }

        public static void EndScrollView() { EndGroup(); }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            double a = angle * System.Math.PI / 180.0;
            float c = (float)System.Math.Cos(a), s = (float)System.Math.Sin(a);
            var rotate = new Matrix4x4
            {
                m00 = c, m01 = -s, m03 = pivotPoint.x - c * pivotPoint.x + s * pivotPoint.y,
                m10 = s, m11 = c, m13 = pivotPoint.y - s * pivotPoint.x - c * pivotPoint.y
            };
            GUI.matrix = rotate * GUI.matrix;
        }
    }
}
