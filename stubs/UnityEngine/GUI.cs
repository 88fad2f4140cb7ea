// Stand-in for the Unity engine: the immediate-mode GUI. Controls are placed by their rects, or by
// a simple flow inside areas and horizontal groups; in the Repaint pass each draw is recorded as
// the screen (see Host), and a button is clicked by a MouseUp inside its rect.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Used = 12 }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Event
	{
		EventType m_type;
		internal readonly Vector2 screenMouse;
		readonly int m_button;

		internal Event(EventType type, Vector2 guiMouse, int button)
		{
			m_type = type;
			screenMouse = guiMouse;
			m_button = button;
		}

		public static Event current { get; internal set; }

		public EventType type { get { return m_type; } }
		public int button { get { return m_button; } }
		/// GUI coordinates (origin top left), relative to the current area or window.
		public Vector2 mousePosition { get { return screenMouse - GUI.offset; } }
		public bool isMouse { get { return m_type == EventType.MouseDown || m_type == EventType.MouseUp || m_type == EventType.MouseMove || m_type == EventType.MouseDrag; } }
		public bool isKey { get { return m_type == EventType.KeyDown || m_type == EventType.KeyUp; } }

		public void Use() { m_type = EventType.Used; }
	}

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public Font font;
		public bool wordWrap;
		public TextAnchor alignment;

		/// The style of that name in the current skin.
		public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }

		/// A fixed width per character and a height from the font size; an image alone is its size.
		public Vector2 CalcSize(GUIContent content)
		{
			float size = fontSize > 0 ? fontSize : 13;
			if (string.IsNullOrEmpty(content.text))
				return content.image != null ? new Vector2(content.image.width, content.image.height) : new Vector2(0, size * 1.2f);
			string[] lines = content.text.Split('\n');
			int longest = 0;
			foreach (string l in lines)
				longest = Math.Max(longest, l.Length);
			return new Vector2(longest * size * 0.6f, lines.Length * size * 1.2f);
		}
	}

	public class GUISkin : Object { }

	public sealed class GUILayoutOption
	{
		internal readonly bool isWidth;
		internal readonly float value;
		internal GUILayoutOption(bool isWidth, float value) { this.isWidth = isWidth; this.value = value; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		/// The offset of the current area or window on the screen.
		internal static Vector2 offset;
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		internal static readonly Stack<GUILayoutUtility.Group> groups = new Stack<GUILayoutUtility.Group>();
		static GUISkin s_skin;
		static readonly GUISkin defaultSkin = new GUISkin();

		public static GUISkin skin { get { return s_skin ?? defaultSkin; } set { s_skin = value; } }
		public static Color color = Color.white;
		public static string tooltip = "";

		/// Each behaviour's OnGUI starts from a fresh state.
		internal static void Begin()
		{
			offset = Vector2.zero;
			offsets.Clear();
			groups.Clear();
			groups.Push(new GUILayoutUtility.Group(Vector2.zero, false));
			s_skin = null;
			color = Color.white;
			tooltip = "";
		}

		internal static void PushOffset(Vector2 by)
		{
			offsets.Push(offset);
			offset += by;
			groups.Push(new GUILayoutUtility.Group(offset, false));
		}

		internal static void PopOffset()
		{
			groups.Pop();
			offset = offsets.Pop();
		}

		/// Sets the tooltip when the mouse is over the control, and records it in the Repaint pass.
		internal static void Control(string kind, Rect screenRect, string text, Texture image, string controlTooltip, GUIStyle style = null)
		{
			Event e = Event.current;
			if (e != null && !string.IsNullOrEmpty(controlTooltip) && screenRect.Contains(e.screenMouse))
				tooltip = controlTooltip;
			Engine.RecordGUI(kind, screenRect, text, image, style);
		}

		internal static Rect OnScreen(Rect r) { return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height); }

		public static void Label(Rect position, string text) { Label(position, new GUIContent(text)); }
		public static void Label(Rect position, string text, GUIStyle style) { Control("Label", OnScreen(position), text, null, null, style); }
		public static void Label(Rect position, Texture image) { Label(position, new GUIContent(image, "")); }
		public static void Label(Rect position, GUIContent content) { Control("Label", OnScreen(position), content.text, content.image, content.tooltip); }

		public static void DrawTexture(Rect position, Texture image) { Control("DrawTexture", OnScreen(position), null, image, null); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }

		public static void Box(Rect position, string text) { Control("Box", OnScreen(position), text, null, null); }

		/// Shows the text; there is no typing.
		public static string TextField(Rect position, string text)
		{
			Control("TextField", OnScreen(position), text, null, null);
			return text;
		}

		public static string TextArea(Rect position, string text)
		{
			Control("TextArea", OnScreen(position), text, null, null);
			return text;
		}

		/// Draws the window and calls func to fill it, with positions relative to the window.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Control("Window", OnScreen(clientRect), text, null, null);
			PushOffset(new Vector2(clientRect.x, clientRect.y));
			try {
				func(id);
			} finally {
				PopOffset();
			}
			return clientRect;
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(true, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(false, height); }

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(new GUIContent(text), options); }

		public static bool Button(GUIContent content, params GUILayoutOption[] options)
		{
			Vector2 size = new GUIStyle().CalcSize(content);
			foreach (GUILayoutOption o in options)
				if (o.isWidth) size.x = o.value; else size.y = o.value;
			Rect r = GUILayoutUtility.Place(size);
			GUI.Control("Button", r, content.text, content.image, content.tooltip);
			Event e = Event.current;
			if (e != null && e.type == EventType.MouseUp && r.Contains(e.screenMouse)) {
				e.Use();
				return true;
			}
			return false;
		}

		public static void BeginArea(Rect screenRect) { GUI.PushOffset(new Vector2(screenRect.x, screenRect.y)); }
		public static void EndArea() { GUI.PopOffset(); }

		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options)
		{
			GUILayoutUtility.Group parent = GUI.groups.Peek();
			GUI.groups.Push(new GUILayoutUtility.Group(parent.cursor, true));
		}

		public static void EndHorizontal()
		{
			GUILayoutUtility.Group g = GUI.groups.Pop();
			GUILayoutUtility.Place(g.size);
		}

		public static void Space(float pixels)
		{
			GUILayoutUtility.Group g = GUI.groups.Peek();
			if (g.horizontal) g.cursor.x += pixels; else g.cursor.y += pixels;
			g.Grow();
		}
	}

	public static class GUILayoutUtility
	{
		/// Controls follow each other from start: down, or to the right when horizontal.
		internal class Group
		{
			internal readonly Vector2 start;
			internal readonly bool horizontal;
			internal Vector2 cursor, size;
			internal Rect last;

			internal Group(Vector2 start, bool horizontal) { this.start = start; cursor = start; this.horizontal = horizontal; }

			internal void Grow()
			{
				size.x = Math.Max(size.x, cursor.x - start.x);
				size.y = Math.Max(size.y, cursor.y - start.y);
			}
		}

		/// The next place in the current group, on the screen.
		internal static Rect Place(Vector2 size)
		{
			Group g = GUI.groups.Peek();
			Rect r = new Rect(g.cursor.x, g.cursor.y, size.x, size.y);
			if (g.horizontal) {
				g.cursor.x += size.x;
				g.size.y = Math.Max(g.size.y, size.y);
			} else {
				g.cursor.y += size.y;
				g.size.x = Math.Max(g.size.x, size.x);
			}
			g.Grow();
			g.last = r;
			return r;
		}

		public static Rect GetRect(GUIContent content, GUIStyle style)
		{
			Rect r = Place(style.CalcSize(content));
			return new Rect(r.x - GUI.offset.x, r.y - GUI.offset.y, r.width, r.height);
		}

		/// The last control's rect, relative to the current area.
		public static Rect GetLastRect()
		{
			Rect r = GUI.groups.Peek().last;
			return new Rect(r.x - GUI.offset.x, r.y - GUI.offset.y, r.width, r.height);
		}
	}

	public static class GUIUtility
	{
		/// From screen GUI coordinates to those of the current area or window.
		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) { return screenPoint - GUI.offset; }
	}
}
