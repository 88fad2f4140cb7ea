// Stand-in for the Unity engine: time, screen, application, log, input and resources, all
// answered from what the host (see Host) set for the current frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 0.02f;
		internal static int frame;

		/// Seconds of game time since the scene started, 0.02 s a frame.
		public static float time { get { return (float)(frame * (double)Step); } }
		public static float deltaTime { get { return Step; } }
		public static float smoothDeltaTime { get { return Step; } }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		internal static int w = 1024, h = 768;
		internal static Resolution desktop = new Resolution { width = 1920, height = 1080 };

		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static bool showCursor = true;
		public static bool lockCursor;
		public static bool fullScreen;
		/// The desktop's resolution.
		public static Resolution currentResolution { get { return desktop; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			w = width;
			h = height;
			fullScreen = fullscreen;
		}

		internal static void Reset()
		{
			w = 1024;
			h = 768;
			showCursor = true;
			lockCursor = false;
			fullScreen = false;
		}
	}

	public static class Application
	{
		internal static int level;
		internal static string levelName = "";

		public static int loadedLevel { get { return level; } }
		public static string loadedLevelName { get { return levelName; } }
		/// The stand-in plays scenes as the editor's play mode does.
		public static bool isEditor { get { return true; } }
		public static bool isWebPlayer { get { return false; } }

		/// Loads the scene that the host registered under that index, at the end of the frame.
		public static void LoadLevel(int index) { Engine.RequestLevel(index); }
		public static void LoadLevel(string name) { Engine.RequestLevel(Engine.SceneIndex(name)); }

		/// There is no browser: the address is printed.
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		/// There is no page: the script is printed.
		public static void ExternalEval(string script) { Console.WriteLine("ExternalEval: " + script); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { LogError(exception); }
	}

	public enum KeyCode
	{
		None, RightControl
	}

	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool[] wantedButtons = new bool[3], buttons = new bool[3], previousButtons = new bool[3];
		internal static HashSet<KeyCode> wantedKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), previousKeys = new HashSet<KeyCode>();
		internal static HashSet<string> wantedNamed = new HashSet<string>(), named = new HashSet<string>(), previousNamed = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		/// Pixels, origin at the bottom left.
		public static Vector3 mousePosition { get { return mouse; } }

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttons[button] && !previousButtons[button]; }
		public static bool GetMouseButtonUp(int button) { return !buttons[button] && previousButtons[button]; }
		public static bool GetButton(string name) { return named.Contains(name); }
		public static bool GetButtonDown(string name) { return named.Contains(name) && !previousNamed.Contains(name); }
		public static bool GetButtonUp(string name) { return !named.Contains(name) && previousNamed.Contains(name); }

		public static float GetAxis(string name)
		{
			float v;
			return axes.TryGetValue(name, out v) ? v : 0;
		}
		public static float GetAxisRaw(string name) { return GetAxis(name); }

		/// Takes the state that the host set as this frame's; returns the input events of the frame.
		internal static List<Event> NewFrame()
		{
			List<Event> events = new List<Event>();
			Vector2 guiMouse = new Vector2(mouse.x, Screen.height - mouse.y);
			for (int b = 0; b < 3; b++) {
				previousButtons[b] = buttons[b];
				buttons[b] = wantedButtons[b];
				if (buttons[b] != previousButtons[b])
					events.Add(new Event(buttons[b] ? EventType.MouseDown : EventType.MouseUp, guiMouse, b));
			}
			previousKeys = keys;
			keys = new HashSet<KeyCode>(wantedKeys);
			foreach (KeyCode k in keys)
				if (!previousKeys.Contains(k))
					events.Add(new Event(EventType.KeyDown, guiMouse, 0));
			foreach (KeyCode k in previousKeys)
				if (!keys.Contains(k))
					events.Add(new Event(EventType.KeyUp, guiMouse, 0));
			previousNamed = named;
			named = new HashSet<string>(wantedNamed);
			return events;
		}

		internal static void Reset()
		{
			mouse = Vector3.zero;
			wantedButtons = new bool[3];
			buttons = new bool[3];
			previousButtons = new bool[3];
			wantedKeys.Clear();
			keys.Clear();
			previousKeys.Clear();
			wantedNamed.Clear();
			named.Clear();
			previousNamed.Clear();
			axes.Clear();
		}
	}

	public class TextAsset : Object
	{
		string m_text;
		internal TextAsset(string name, string text) { this.name = name; m_text = text; }
		public string text { get { return m_text; } }
	}

	/// Reads the files under Assets/Resources in the working directory as text assets: a
	/// resource's path is its file's path there less its last extension.
	public static class Resources
	{
		const string Root = "Assets/Resources";

		public static Object Load(string path)
		{
			foreach (string file in Files(Root))
				if (PathOf(file) == path)
					return Read(file);
			return null;
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> found = new List<Object>();
			foreach (string file in Files(Path.Combine(Root, path)))
				if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
					found.Add(Read(file));
			return found.ToArray();
		}

		static string[] Files(string folder)
		{
			return Directory.Exists(folder) ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories) : new string[0];
		}

		static string PathOf(string file)
		{
			string relative = Path.GetRelativePath(Root, file).Replace('\\', '/');
			int dot = relative.LastIndexOf('.');
			return dot > relative.LastIndexOf('/') ? relative.Substring(0, dot) : relative;
		}

		static TextAsset Read(string file)
		{
			return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
		}
	}
}
