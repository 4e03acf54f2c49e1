// Stand-in for UnityEngine.Input, KeyCode and the IMGUI GUILayout calls: state set by the host each frame, GUI recorded as text lines.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Return = 13, A = 97, C = 99, E = 101, H = 104, P = 112, T = 116, F1 = 282, F3 = 284, F5 = 286 }

	public static class Input
	{
		internal static Vector3 mouse;
		internal static readonly bool[] down = new bool[3], held = new bool[3], up = new bool[3];
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition => mouse;
		public static bool GetMouseButtonDown(int button) => down[button];
		public static bool GetMouseButton(int button) => held[button];
		public static bool GetMouseButtonUp(int button) => up[button];
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		/// <summary>
		/// Reads the same one-frame set as GetKeyDown, so it is true only in the frame the host
		/// adds the key, while Unity reports a key for as long as it is held.
		/// </summary>
		public static bool GetKey(KeyCode key) => keys.Contains(key);
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption()
		{
		}
	}

	public class GUILayout
	{
		internal static readonly List<string> lines = new List<string>();
		internal static string pressed;
		internal static int skip;
		static bool horizontal, joined;

		static void Add(string item)
		{
			if (joined)
				lines[lines.Count - 1] += " | " + item;
			else
				lines.Add(item);
			joined = horizontal;
		}

		public static void Label(string text, params GUILayoutOption[] options) => Add("label: " + text);

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			Add("button: " + text);
			if (text != pressed || skip-- > 0)
				return false;
			pressed = null;
			return true;
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			Add("field: " + text);
			return text;
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
			horizontal = true;
			joined = false;
		}

		public static void EndHorizontal() => horizontal = joined = false;

		public static void Space(float pixels)
		{
			if (!horizontal)
				lines.Add("");
		}

		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static GUILayoutOption Height(float height) => new GUILayoutOption();
	}
}
