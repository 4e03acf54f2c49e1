// Host side of the engine stand-in: the world of objects, the frame loop, input from the player program or tests, and a text dump.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<(string, LoadSceneMode)> sceneQueue = new List<(string, LoadSceneMode)>();
		internal static string activeScene = "main";
		static readonly List<string> scenes = new List<string>();
		static readonly List<(Type, Action<MonoBehaviour>)> sceneBehaviours = new List<(Type, Action<MonoBehaviour>)>();
		static readonly Dictionary<(Type, string), Object> assets = new Dictionary<(Type, string), Object>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public static bool QuitRequested { get; internal set; }
		public static List<Exception> Exceptions { get; } = new List<Exception>();

		public static void Reset(string dataPath, string persistentPath)
		{
			Application.dataPath = Path.GetFullPath(dataPath);
			Application.persistentDataPath = Path.GetFullPath(persistentPath);
			Directory.CreateDirectory(Application.persistentDataPath);
			roots.Clear();
			destroyQueue.Clear();
			sceneQueue.Clear();
			sceneBehaviours.Clear();
			assets.Clear();
			Exceptions.Clear();
			scenes.Clear();
			scenes.Add(activeScene = "main");
			QuitRequested = false;
			Input.mouse = Vector3.zero;
			Array.Clear(Input.held);
			GUILayout.lines.Clear();
			EventSystem.selected = null;
			EventSystem.dragged = null;
			PlayerPrefs.Reload();
			Screen.Load();
			EndFrame();
		}

		public static void Create(Type type, Action<MonoBehaviour> init, bool everyScene = false)
		{
			if (everyScene)
				sceneBehaviours.Add((type, init));
			var go = new GameObject(type.Name);
			go.active = false;
			var b = (MonoBehaviour)go.Add(type);
			init?.Invoke(b);
			go.SetActive(true);
		}

		/// <summary>
		/// Unlike Unity, a frame here sends only Start, Update and OnGUI, with no FixedUpdate,
		/// LateUpdate, OnEnable or OnDisable, and OnGUI goes once per frame, whereas Unity may call
		/// it several times in a frame for layout and events.
		/// </summary>
		public static void Frame()
		{
			Run(EventSystem.Update);
			foreach (var b in Live<MonoBehaviour>().ToList())
				if (!b.started && Alive(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			foreach (var b in Live<MonoBehaviour>().ToList())
				if (b.started && Alive(b))
					Call(b, "Update");
			GUILayout.lines.Clear();
			foreach (var b in Live<MonoBehaviour>().ToList())
				if (Alive(b))
					Call(b, "OnGUI");
			EndFrame();
		}

		static void EndFrame()
		{
			Array.Clear(Input.down);
			Array.Clear(Input.up);
			Input.keys.Clear();
			GUILayout.pressed = null;
			while (destroyQueue.Count > 0 || sceneQueue.Count > 0)
			{
				foreach (var o in destroyQueue.ToList())
				{
					destroyQueue.Remove(o);
					DestroyNow(o);
				}
				if (sceneQueue.Count > 0)
				{
					var (name, mode) = sceneQueue[0];
					sceneQueue.RemoveAt(0);
					if (mode == LoadSceneMode.Single)
					{
						foreach (var t in roots.ToList())
							if (!t.gameObject.dontDestroy)
								DestroyNow(t.gameObject);
						scenes.Clear();
						activeScene = name;
						foreach (var (type, init) in sceneBehaviours)
							Create(type, init);
					}
					scenes.Add(name);
				}
			}
		}

		public static void Shutdown()
		{
			foreach (var b in Live<MonoBehaviour>().ToList())
				Call(b, "OnApplicationQuit");
			foreach (var t in roots.ToList())
				DestroyNow(t.gameObject);
			sceneQueue.Clear();
			EndFrame();
		}

		public static void MouseMove(Vector3 position) => Input.mouse = position;

		public static void MouseDown()
		{
			Input.down[0] = Input.held[0] = true;
			EventSystem.selected = null;
		}

		public static void MouseUp()
		{
			Input.up[0] = true;
			Input.held[0] = false;
		}

		public static void Key(KeyCode key) => Input.keys.Add(key);
		public static bool PressGui(string label)
		{
			var part = label.Split('#');
			GUILayout.skip = part.Length > 1 ? int.Parse(part[1]) - 1 : 0;
			if (GUILayout.lines.SelectMany(l => l.Split(" | ")).Count(item => item == "button: " + part[0]) <= GUILayout.skip)
				return false;
			GUILayout.pressed = part[0];
			return true;
		}

		public static GameObject Find(string path)
		{
			var all = Match(roots, path.Split('/'), 0).ToList();
			return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
		}

		static IEnumerable<GameObject> Match(IEnumerable<Transform> level, string[] parts, int i)
		{
			var part = parts[i].Split('#');
			var named = level.ToList().Where(t => t.name == part[0]);
			return (part.Length > 1 ? named.Skip(int.Parse(part[1]) - 1).Take(1) : named).SelectMany(t => i == parts.Length - 1 ? new[] { t.gameObject } : Match(t.children, parts, i + 1));
		}

		static T Shown<T>(string path) where T : Selectable
		{
			var s = Find(path)?.components.OfType<T>().FirstOrDefault();
			return s != null && s.gameObject.activeInHierarchy && s.enabled && s.interactable ? s : null;
		}

		public static bool Click(string path)
		{
			var button = Shown<Button>(path);
			if (button == null)
				return false;
			Run(button.onClick.Invoke);
			return true;
		}

		public static bool Submit(string path, string text)
		{
			var field = Shown<InputField>(path);
			if (field == null)
				return false;
			field.text = text;
			Input.keys.Add(KeyCode.Return);
			Run(() => field.onEndEdit.Invoke(text));
			return true;
		}

		public static Vector3? ScreenPosition(string path)
		{
			var go = Find(path);
			return go == null ? (Vector3?)null : ToScreen(go, go.transform.position);
		}

		static Vector3 ToScreen(GameObject go, Vector3 point) =>
			Ancestors(go).Prepend(go).SelectMany(g => g.components.OfType<Canvas>()).FirstOrDefault()?.renderMode == RenderMode.ScreenSpaceOverlay ? point : Camera.main.WorldToScreenPoint(point);

		internal static bool Under(GameObject go, Vector3 point)
		{
			var t = (RectTransform)go.transform;
			var half = Vector3.Scale(t.sizeDelta, t.lossyScale) / 2;
			Vector3 a = ToScreen(go, t.position - half), b = ToScreen(go, t.position + half);
			return point.x >= Math.Min(a.x, b.x) && point.x <= Math.Max(a.x, b.x) && point.y >= Math.Min(a.y, b.y) && point.y <= Math.Max(a.y, b.y);
		}

		static IEnumerable<GameObject> Ancestors(GameObject go)
		{
			for (var t = go.transform.parent; t != null; t = t.parent)
				yield return t.gameObject;
		}

		public static List<string> Dump(string path = null)
		{
			var lines = new List<string> { "scene " + string.Join(" + ", scenes) };
			var start = path == null ? roots.Select(t => t.gameObject).ToList() : new[] { Find(path) }.Where(g => g != null).ToList();
			foreach (var go in start.SelectMany(g => g.Tree()).Where(g => g.activeInHierarchy))
				lines.Add(string.Join("/", Ancestors(go).Reverse().Append(go).Select(g => g.name)) + string.Concat(go.components.Select(Describe)));
			lines.AddRange(GUILayout.lines.Select(l => "gui " + l));
			return lines;
		}

		static string Describe(Component c) => c switch
		{
			Text t => " text=\"" + t.text.Replace("\n", "\\n") + "\"",
			Image i when i.sprite != null => " sprite=" + i.sprite.name,
			InputField f => " input=\"" + f.text + "\"" + (f.interactable ? "" : " disabled"),
			Button b => " button" + (b.interactable ? "" : " disabled"),
			AudioSource a => " audio=" + a.clip?.name + " volume=" + F(a.volume) + (a.isPlaying ? " playing" : ""),
			Animator a when a.state != null => " animator=" + a.state,
			CanvasGroup g when g.alpha < 1 => " alpha=" + F(g.alpha),
			Renderer r when r.sharedMaterial is Material m && ToScreen(r.gameObject, r.transform.position) is var at => (m.mainTexture is Texture t ? " texture=" + (string.IsNullOrEmpty(t.name) ? t.width + "x" + t.height : t.name) : " material=" + m.name.Replace(" (Instance)", ""))
				+ " at=" + Math.Round(at.x) + "," + Math.Round(at.y) + Turn(r.transform.rotation)
				+ (m.properties.TryGetValue("_AdditiveColor", out var glow) ? " glow=" + F(((Color)glow).r) : ""),
			MeshFilter f when f.mesh.uv != null => " uv=" + string.Join(" ", f.mesh.uv.Select(v => F(v.x, "0.###") + "," + F(v.y, "0.###"))),
			_ => "",
		};

		// How far a rotation turns an object on screen: counterclockwise about the view axis, 180 for one turned over; none for the zero quaternion.
		static string Turn(Quaternion q)
		{
			var length = Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			var turn = length == 0 ? 0 : ((int)Math.Round(2 * Math.Acos(Math.Min(1, Math.Abs(q.w) / length)) * 180 / Math.PI) * (q.z * q.w < 0 ? -1 : 1) + 360) % 360;
			return turn == 0 ? "" : " turn=" + turn;
		}

		static string F(float value, string format = "0.##") => value.ToString(format, CultureInfo.InvariantCulture);

		internal static IEnumerable<T> Live<T>() =>
			roots.ToList().SelectMany(t => t.gameObject.Tree()).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => !(c is Behaviour b) || b.enabled);

		static bool Alive(MonoBehaviour b) => b != null && b.enabled && b.gameObject.activeInHierarchy;

		internal static void Awake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
		}

		static void Call(MonoBehaviour b, string message)
		{
			var key = (b.GetType(), message);
			if (!messages.TryGetValue(key, out var method))
			{
				for (var t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[key] = method;
			}
			if (method != null)
				Run(() => method.Invoke(b, null));
		}

		static void Run(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Exceptions.Add(inner);
				Debug.LogException(inner);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed)
				return;
			if (o is GameObject go)
			{
				foreach (var t in go.transform.children.ToList())
					DestroyNow(t.gameObject);
				foreach (var c in go.components.ToList())
					if (!(c is Transform))
						DestroyNow(c);
				(go.transform.parent?.children ?? roots).Remove(go.transform);
				go.transform.destroyed = true;
			}
			else if (o is Component c)
			{
				if (c is Transform)
					return;
				if (c is MonoBehaviour b && b.awoken)
					Call(b, "OnDestroy");
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}

		internal static Object Asset(Type type, string key, string file)
		{
			if (type == typeof(TextAsset) || type == typeof(Object))
				return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
			if (assets.TryGetValue((type, key), out var cached) && cached != null)
				return cached;
			var name = Path.GetFileNameWithoutExtension(key);
			Object asset;
			if (type == typeof(GameObject))
				asset = new GameObject(name, null, true);
			else if (type == typeof(Sprite))
			{
				var texture = (Texture2D)Asset(typeof(Texture2D), key, file);
				asset = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			}
			else if (typeof(Texture).IsAssignableFrom(type))
			{
				var texture = new Texture2D();
				if (file != null)
					texture.LoadImage(File.ReadAllBytes(file));
				asset = texture;
			}
			else
				asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return assets[(type, key)] = asset;
		}

		internal static void ApplyView(GameObject go)
		{
			var file = Path.Combine(Application.dataPath, "Resources", "View", go.name + ".txt");
			if (!File.Exists(file))
				return;
			foreach (var line in File.ReadAllLines(file).Where(l => l.Trim() != ""))
			{
				var parts = line.Split('=', 2);
				var name = parts[0].Trim();
				var type = FindType(name) ?? FindType(name.Substring(0, name.LastIndexOf('.')));
				var component = go.components.FirstOrDefault(type.IsInstanceOfType) ?? go.Add(type);
				if (parts.Length > 1)
				{
					var member = name.Substring(name.LastIndexOf('.') + 1);
					var field = type.GetField(member);
					var property = type.GetProperty(member);
					if (field != null)
						field.SetValue(component, Parse(field.FieldType, parts[1].Trim()));
					else
						property.SetValue(component, Parse(property.PropertyType, parts[1].Trim()));
				}
			}
		}

		static Type FindType(string name) => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);

		static object Parse(Type type, string text)
		{
			if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				var items = text.Split(';').Select(s => Parse(element, s.Trim())).ToArray();
				var array = Array.CreateInstance(element, items.Length);
				Array.Copy(items, array, items.Length);
				return type.IsArray ? array : Activator.CreateInstance(type, new object[] { array });
			}
			if (type == typeof(Color) || type == typeof(Vector2) || type == typeof(Vector3))
			{
				var f = text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
				return type == typeof(Vector2) ? new Vector2(f[0], f[1]) : type == typeof(Vector3) ? new Vector3(f[0], f[1], f[2]) : new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
			}
			if (typeof(Object).IsAssignableFrom(type))
				return Asset(type, "View/" + text, null);
			return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
	}
}
