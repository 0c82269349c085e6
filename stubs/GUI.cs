// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, Event): each frame runs the
// OnGUI passes (the host's mouse event, Layout, Repaint); the Repaint pass records every draw with its
// screen rect and its text or texture name, and clicks, sliders, toggles and text fields answer the event.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Ignore = 11, Used = 12 }

    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type;
        public Vector2 mousePosition { get { return GUI.mouse - GUI.Offset; } }
        public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag; } }
    }

    /// <summary>One draw of the Repaint pass: what "the screen" shows.</summary>
    public class GUIDraw
    {
        public string kind;
        public Rect rect;
        public string text;
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1:0} {2:0} {3:0} {4:0} {5}", kind, rect.x, rect.y, rect.width, rect.height, text);
        }
    }

    public class GUIStyleState { public Texture2D background; }
    public class RectOffset { public int left, right, top, bottom; }

    [Serializable]
    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState();
        public RectOffset padding = new RectOffset();
        public Font font;
        public float fixedWidth, fixedHeight;
        public GUIStyle() { }
        /// <summary>
        /// Gives a new empty style with that name; Unity looks the name up in the current skin.
        /// </summary>
        public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
    }

    public class GUISkin : Object
    {
        public GUIStyle box = new GUIStyle(), label = new GUIStyle(), button = new GUIStyle(), window = new GUIStyle();
        public GUIStyle horizontalSlider = new GUIStyle(), horizontalSliderThumb = new GUIStyle();
        public GUIStyle[] customStyles = new GUIStyle[0];
    }

    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public GUIContent(Texture image) { this.image = image; }
    }

    public sealed class GUILayoutOption
    {
        internal bool isWidth;
        internal float value;
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static Color color = Color.white;
        public static bool enabled = true;
        /// <summary>The last Repaint pass's draws: the screen.</summary>
        public static List<GUIDraw> drawn = new List<GUIDraw>();

        internal static Vector2 mouse;
        internal static readonly Stack<Vector2> offsets = new Stack<Vector2>();
        internal static Vector2 Offset { get { return offsets.Count > 0 ? offsets.Peek() : Vector2.zero; } }
        internal static Rect lastRect;
        static List<GUIDraw> recording = new List<GUIDraw>();
        static Rect? focus;
        static bool focusHit;
        static string typed;

        /// <summary>Host side: text typed into the focused TextField.</summary>
        public static void Type(string text) { typed = text; }

        internal static void Reset() { drawn.Clear(); focus = null; typed = null; }

        internal static void RunPasses()
        {
            List<Behaviour> guis = Scene.Behaviours().FindAll(b => Scene.FindMethod(b.GetType(), "OnGUI", false) != null);
            mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            if (Input.mouseEvent != EventType.Ignore) { Pass(guis, EventType.Layout); Pass(guis, Input.mouseEvent); }
            Pass(guis, EventType.Layout);
            Pass(guis, EventType.Repaint);
            drawn = recording;
        }

        static void Pass(List<Behaviour> guis, EventType type)
        {
            if (type == EventType.Repaint) recording = new List<GUIDraw>();
            focusHit = false;
            foreach (Behaviour b in guis)
            {
                if (!b.enabled || b.destroyed || !b.started || !b.go.activeInHierarchy) continue;
                Event.current = new Event { type = type };
                enabled = true; color = Color.white;
                offsets.Clear(); GUILayout.groups.Clear();
                Scene.Call(b, "OnGUI");
            }
            if (type == EventType.MouseDown && !focusHit) focus = null;
        }

        internal static Rect ToScreen(Rect r) { Vector2 o = Offset; return new Rect(r.x + o.x, r.y + o.y, r.width, r.height); }

        internal static void Record(string kind, Rect screenRect, string text)
        {
            lastRect = screenRect;
            if (Event.current != null && Event.current.type == EventType.Repaint)
                recording.Add(new GUIDraw { kind = kind, rect = screenRect, text = text ?? "" });
        }

        static string Name(Texture t) { return t == null ? "" : t.name; }

        static bool Clicked(Rect sr)
        {
            // Any mouse-up inside the rect counts as a click here; Unity also needs the press to
            // have started on the same control.
            if (!enabled || Event.current.type != EventType.MouseUp || !sr.Contains(mouse)) return false;
            Event.current.type = EventType.Used;
            return true;
        }

        public static void Label(Rect position, string text) { Record("Label", ToScreen(position), text); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", ToScreen(position), text); }
        public static void Box(Rect position, string text) { Record("Box", ToScreen(position), text); }
        public static void Box(Rect position, string text, GUIStyle style) { Record("Box", ToScreen(position), text); }
        public static void DrawTexture(Rect position, Texture image) { Record("Texture", ToScreen(position), Name(image)); }
        /// <summary>
        /// Scale mode and alpha blending are ignored; only the rect and texture name are recorded.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { DrawTexture(position, image); }

        public static bool Button(Rect position, string text)
        {
            Rect sr = ToScreen(position);
            Record("Button", sr, text);
            return Clicked(sr);
        }
        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            Rect sr = ToScreen(position);
            Record("Button", sr, Name(image));
            return Clicked(sr);
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            Rect sr = ToScreen(position);
            Record("Toggle", sr, text + (value ? " [x]" : " [ ]"));
            return Clicked(sr) ? !value : value;
        }

        public static string TextField(Rect position, string text)
        {
            Rect sr = ToScreen(position);
            EventType t = Event.current.type;
            if (t == EventType.MouseDown && sr.Contains(mouse)) { focus = sr; focusHit = true; }
            // Only text given through Type is appended, on the Repaint pass of the focused field,
            // matched by its top-left corner; Unity edits the text from keyboard events, deletion
            // and cursor moves included.
            if (focus.HasValue && focus.Value.x == sr.x && focus.Value.y == sr.y && typed != null && t == EventType.Repaint)
            {
                text += typed;
                typed = null;
            }
            Record("TextField", sr, text);
            return text;
        }

        static float Slide(string kind, Rect position, float value, float a, float b, bool vertical)
        {
            Rect sr = ToScreen(position);
            EventType t = Event.current.type;
            if (enabled && (t == EventType.MouseDown || t == EventType.MouseDrag) && sr.Contains(mouse))
            {
                float f = vertical ? (mouse.y - sr.y) / sr.height : (mouse.x - sr.x) / sr.width;
                value = a + (b - a) * Mathf.Clamp(f, 0, 1);
                Event.current.type = EventType.Used;
            }
            Record(kind, sr, value.ToString("0.00", CultureInfo.InvariantCulture));
            return value;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
        {
            return Slide("HorizontalSlider", position, value, leftValue, rightValue, false);
        }
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb)
        {
            return Slide("VerticalSlider", position, value, topValue, bottomValue, true);
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            Rect sr = ToScreen(clientRect);
            Record("Window", sr, text);
            offsets.Push(new Vector2(sr.x, sr.y));
            GUILayout.groups.Push(new GUILayout.Group { x = sr.x, y = sr.y, w = sr.width });
            func(id);
            GUILayout.groups.Pop();
            offsets.Pop();
            return clientRect;
        }

        /// <summary>
        /// Empty: windows cannot be dragged here, so Window always returns the rect it was given;
        /// in Unity dragging moves the window and Window returns the new rect.
        /// </summary>
        public static void DragWindow(Rect position) { }
    }

    public static class GUILayoutUtility
    {
        public static Rect GetLastRect() { Rect r = GUI.lastRect; Vector2 o = GUI.Offset; return new Rect(r.x - o.x, r.y - o.y, r.width, r.height); }
    }

    public static class GUILayout
    {
        internal class Group
        {
            public float x, y, w, fixedH, cx, cy, usedW, usedH;
            public bool horizontal, area, scroll;
        }

        internal static readonly Stack<Group> groups = new Stack<Group>();

        public static GUILayoutOption Width(float width) { return new GUILayoutOption { isWidth = true, value = width }; }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption { isWidth = false, value = height }; }

        static float Option(GUILayoutOption[] options, bool width)
        {
            float v = -1;
            if (options != null) foreach (GUILayoutOption o in options) if (o.isWidth == width) v = o.value;
            return v;
        }

        static Group Top
        {
            get
            {
                if (groups.Count == 0) groups.Push(new Group { x = GUI.Offset.x, y = GUI.Offset.y, w = Screen.width });
                return groups.Peek();
            }
        }

        // Places a control of the given size at the group's cursor; stretch: as wide as a vertical group.
        static Rect Place(float w, float h, bool stretch)
        {
            Group g = Top;
            Rect r;
            if (g.horizontal) { r = new Rect(g.x + g.cx, g.y + g.cy, w, h); g.cx += w; g.usedW = g.cx; g.usedH = Math.Max(g.usedH, h); }
            else
            {
                if (stretch && g.w > 0) w = g.w;
                r = new Rect(g.x + g.cx, g.y + g.cy, w, h); g.cy += h; g.usedH = g.cy; g.usedW = Math.Max(g.usedW, w);
            }
            return r;
        }

        static Rect Control(string text, Texture image, GUIStyle style, GUILayoutOption[] options)
        {
            float w = Option(options, true), h = Option(options, false);
            bool stretch = w < 0 && (style == null || style.fixedWidth <= 0) && image == null;
            // Width comes from the options, the style's fixed size or the texture, else 8 pixels
            // per character plus 8 ("OK" is 24), and height defaults to 22; Unity measures the
            // text with the style's font and padding.
            if (w < 0) w = style != null && style.fixedWidth > 0 ? style.fixedWidth : image != null ? image.width : (text ?? "").Length * 8 + 8;
            if (h < 0) h = style != null && style.fixedHeight > 0 ? style.fixedHeight : image != null ? image.height : 22;
            Rect sr = Place(w, h, stretch);
            Vector2 o = GUI.Offset;
            return new Rect(sr.x - o.x, sr.y - o.y, sr.width, sr.height);
        }

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(Control(text, null, null, options), text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(Control(text, null, style, options), text); }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Box(Control(text, null, style, options), text); }
        public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options)
        {
            Rect r = Control(null, image, style, options);
            GUI.Record("Box", GUI.ToScreen(r), image == null ? "" : image.name);
        }

        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(Control(text, null, null, options), text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(Control(text, null, style, options), text); }
        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(Control(null, image, style, options), image, style); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            Rect r = Control(content.text, content.image, style, options);
            return content.image != null ? GUI.Button(r, content.image, style) : GUI.Button(r, content.text);
        }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            return HorizontalSlider(value, leftValue, rightValue, null, null, options);
        }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options)
        {
            float w = Option(options, true), h = Option(options, false);
            Rect sr = Place(w < 0 ? 100 : w, h < 0 ? 16 : h, w < 0);
            Vector2 o = GUI.Offset;
            return GUI.HorizontalSlider(new Rect(sr.x - o.x, sr.y - o.y, sr.width, sr.height), value, leftValue, rightValue, slider, thumb);
        }

        /// <summary>
        /// A fixed 10 by 10 gap here; Unity's flexible space grows to take the free room of its
        /// group.
        /// </summary>
        public static void FlexibleSpace() { Place(10, 10, false); }

        static void Begin(bool horizontal, GUILayoutOption[] options, bool scroll, Vector2 scrollPosition)
        {
            Group p = Top;
            float w = Option(options, true);
            Group g = new Group
            {
                horizontal = horizontal, scroll = scroll, fixedH = Option(options, false),
                x = p.horizontal ? p.x + p.cx : p.x, y = p.horizontal ? p.y : p.y + p.cy,
                w = w > 0 ? w : (p.horizontal ? 0 : p.w)
            };
            if (scroll)
            {
                g.y -= scrollPosition.y; g.x -= scrollPosition.x;
                GUI.offsets.Push(new Vector2(g.x, g.y));
            }
            groups.Push(g);
        }

        static void End()
        {
            Group g = groups.Pop();
            if (g.scroll) GUI.offsets.Pop();
            float w = Math.Max(g.usedW, g.w), h = g.fixedH > 0 ? g.fixedH : g.usedH;
            if (groups.Count > 0) Place(w, h, false);
        }

        public static void BeginHorizontal(params GUILayoutOption[] options) { Begin(true, options, false, Vector2.zero); }
        public static void EndHorizontal() { End(); }
        public static void BeginVertical(params GUILayoutOption[] options) { Begin(false, options, false, Vector2.zero); }
        public static void EndVertical() { End(); }

        /// <summary>
        /// No scrollbars, clipping or scroll input here: the content is only shifted by
        /// scrollPosition, which comes back unchanged; Unity returns the position as changed by the
        /// user's scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            Begin(false, options, true, scrollPosition);
            return scrollPosition;
        }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options)
        {
            return BeginScrollView(scrollPosition, options);
        }
        public static void EndScrollView() { End(); }

        public static void BeginArea(Rect screenRect)
        {
            Rect sr = GUI.ToScreen(screenRect);
            GUI.offsets.Push(new Vector2(sr.x, sr.y));
            groups.Push(new Group { x = sr.x, y = sr.y, w = sr.width, fixedH = sr.height, area = true });
        }
        public static void EndArea()
        {
            groups.Pop();
            GUI.offsets.Pop();
        }
    }
}
