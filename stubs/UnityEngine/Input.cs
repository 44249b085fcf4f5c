// Stand-in for Unity's input and immediate-mode GUI: Input and Event.current answer the keys and
// taps that the host gives for one frame; GUI draws nothing, it keeps the strings of the last
// OnGUI pass for the host to print, and GUI.Button answers true for the button the host clicked.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Queue<KeyCode> pressed = new Queue<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        internal static string touchTarget;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return 0; } }
        public static bool anyKey { get { return held.Count > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0; } }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        /// <summary>Host: the key goes down in the next frame and up in the one after.</summary>
        public static void Press(KeyCode key) { pressed.Enqueue(key); }

        /// <summary>Host: a tap at a screen point on the named collider (or none).</summary>
        public static void Tap(float x, float y, string collider)
        {
            mousePosition = new Vector3(x, y, 0);
            touchTarget = collider;
            GUI.click = new Vector2(x, y);
            Press(KeyCode.Mouse0);
        }

        private static Vector3? release;

        /// <summary>Host: a finger that goes down at one x and comes up at another.</summary>
        public static void Swipe(float fromX, float toX)
        {
            Tap(fromX, 540, null);
            release = new Vector3(toX, 540, 0);
        }

        internal static void Clear() { pressed.Clear(); down.Clear(); up.Clear(); held.Clear(); touchTarget = null; release = null; }

        internal static void BeginFrame()
        {
            up.Clear();
            up.UnionWith(held);
            if (release != null && up.Contains(KeyCode.Mouse0))
            {
                mousePosition = release.Value;
                release = null;
            }
            held.Clear();
            down.Clear();
            if (pressed.Count > 0 && !up.Contains(pressed.Peek()))
            {
                down.Add(pressed.Dequeue());
                held.UnionWith(down);
            }
            Event.current.keyCode = down.Count > 0 ? down.First() : KeyCode.None;
        }
    }

    public class Event
    {
        public static Event current { get; } = new Event();
        public KeyCode keyCode;
    }

    [Serializable]
    public class GUIStyle
    {
        public int fontSize;
        public static GUIStyle none { get { return new GUIStyle(); } }
    }

    public sealed class GUILayoutOption { }

    public static class GUIUtility
    {
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot)
        {
            Matrix4x4 m = GUI.matrix;
            m.m03 = m.m03 * scale.x + pivot.x * (1 - scale.x);
            m.m13 = m.m13 * scale.y + pivot.y * (1 - scale.y);
            m.m00 *= scale.x;
            m.m11 *= scale.y;
            GUI.matrix = m;
        }

        public static void RotateAroundPivot(float angle, Vector2 pivot) { }
    }

    public static class GUI
    {
        internal static Vector2? click;
        private static Vector2? clicking;
        private static readonly List<string> drawing = new List<string>();
        private static readonly Stack<Vector2> groups = new Stack<Vector2>();

        /// <summary>The strings drawn in the last OnGUI pass.</summary>
        public static List<string> Drawn { get; private set; } = new List<string>();
        public static Color color = Color.white;
        public static int depth;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        internal static void Clear() { click = clicking = null; focused = null; typed = null; Drawn = new List<string>(); }

        /// <summary>Host: text typed into the focused text field.</summary>
        public static void Type(string text) { typed = text; }
        internal static void BeginFrame() { drawing.Clear(); clicking = click; click = null; }
        internal static void EndFrame() { Drawn = new List<string>(drawing); clicking = null; }
        internal static void BeginCall() { matrix = Matrix4x4.identity; color = Color.white; groups.Clear(); }

        internal static void Draw(string text) { if (!string.IsNullOrEmpty(text)) drawing.Add(text); }

        internal static bool Hit(Rect r)
        {
            if (clicking == null) return false;
            float ox = groups.Sum(g => g.x), oy = groups.Sum(g => g.y);
            float x = matrix.m00 * (r.x + ox) + matrix.m03, y = matrix.m11 * (r.y + oy) + matrix.m13;
            Vector2 p = clicking.Value;
            if (p.x < x || p.y < y || p.x > x + matrix.m00 * r.width || p.y > y + matrix.m11 * r.height) return false;
            clicking = null;
            return true;
        }

        public static void BeginGroup(Rect r) { groups.Push(new Vector2(r.x, r.y)); }
        public static void EndGroup() { groups.Pop(); }
        public static void Box(Rect r, string text) { Draw(text); }
        public static void Box(Rect r, string text, GUIStyle style) { Draw(text); }
        public static bool Button(Rect r, string text) { Draw(text); return Hit(r); }
        public static bool Button(Rect r, string text, GUIStyle style) { Draw(text); return Hit(r); }
        public static void DrawTexture(Rect r, Texture image) { }
        public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { }
        public static void DrawTextureWithTexCoords(Rect r, Texture image, Rect texCoords) { }
        public static void Label(Rect r, string text, GUIStyle style) { Draw(text); }
        private static Rect? focused;
        internal static string typed;

        /// <summary>A tap on the field gives it the keyboard; what the host types then replaces its text.</summary>
        public static string TextField(Rect r, string text, GUIStyle style)
        {
            if (Hit(r)) focused = r;
            if (typed != null && focused.Equals(r))
            {
                text = typed;
                typed = null;
            }
            Draw(text);
            return text;
        }

        public static int SelectionGrid(Rect r, int selected, string[] texts, int xCount)
        {
            int rows = (texts.Length + xCount - 1) / xCount;
            for (int i = 0; i < texts.Length; i++)
            {
                Draw(texts[i]);
                float w = r.width / xCount, h = r.height / Math.Max(rows, 1);
                if (Hit(new Rect(r.x + i % xCount * w, r.y + i / xCount * h, w, h))) selected = i;
            }
            return selected;
        }

        public static int Toolbar(Rect r, int selected, string[] texts, GUIStyle style)
        {
            return SelectionGrid(r, selected, texts, Math.Max(texts.Length, 1));
        }
    }

    /// <summary>Automatic layout is not computed: a GUILayout button is clicked by its text.</summary>
    public static class GUILayout
    {
        internal static string clickText;

        public static void BeginArea(Rect r) { }
        public static void EndArea() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static void Box(string text) { GUI.Draw(text); }
        public static void Box(string text, GUIStyle style) { GUI.Draw(text); }
        public static void Label(string text, GUIStyle style) { GUI.Draw(text); }
        /// <summary>What the host types goes to the first such field drawn.</summary>
        public static string TextField(string text, GUILayoutOption option)
        {
            if (GUI.typed != null)
            {
                text = GUI.typed;
                GUI.typed = null;
            }
            GUI.Draw(text);
            return text;
        }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            GUI.Draw(text);
            if (clickText != text) return false;
            clickText = null;
            return true;
        }

        /// <summary>Host: clicks the GUILayout button with this text in the next OnGUI pass.</summary>
        public static void Click(string text) { clickText = text; }
    }
}
