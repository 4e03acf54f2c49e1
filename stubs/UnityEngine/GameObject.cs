// Stand-in for UnityEngine.GameObject: named object holding components, found by name or made on demand.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, dontDestroy, asset;

		public GameObject(string name) : this(name, null) { }

		internal GameObject(string name, Transform parent, bool asset = false)
		{
			this.name = name;
			this.asset = asset;
			this.transform = (Transform)this.Add(typeof(RectTransform));
			if (!asset)
				this.transform.SetParent(parent, false);
			EngineHost.ApplyView(this);
		}

		public Transform transform { get; private set; }
		public int layer { get; set; }
		public bool activeSelf => this.active;
		public bool activeInHierarchy => this.active && !this.destroyed && (this.transform.parent == null ? !this.asset : this.transform.parent.gameObject.activeInHierarchy);

		public static GameObject Find(string name)
		{
			var path = name.TrimStart('/').Split('/', 2);
			var root = EngineHost.roots.Select(t => t.gameObject).Where(g => g.activeInHierarchy);
			var go = path.Length > 1 ? root.FirstOrDefault(g => g.name == path[0]) : root.SelectMany(g => g.Tree()).FirstOrDefault(g => g.activeInHierarchy && g.name == name);
			var notInScenes = Path.Combine(Application.dataPath, "Resources", "View", "NotInScenes.txt");
			if (go == null && File.Exists(notInScenes) && File.ReadAllLines(notInScenes).Contains(path[0]))
				return null;
			// Unlike Unity, which gives null when nothing matches, this stub makes a new object of
			// that name unless NotInScenes.txt lists it.
			go = go ?? new GameObject(path[0]);
			return path.Length > 1 ? go.transform.Find(path[1]).gameObject : go;
		}

		public void SetActive(bool value)
		{
			this.active = value;
			if (value && this.activeInHierarchy)
				foreach (var b in this.GetComponentsInChildren<MonoBehaviour>())
					EngineHost.Awake(b);
		}

		public T AddComponent<T>() where T : Component => (T)this.Add(typeof(T));

		public T GetComponent<T>()
		{
			foreach (var c in this.components)
				if (c is T t)
					return t;
			// A missing engine component is added and returned here, with a Renderer added as
			// MeshRenderer, while Unity's GetComponent gives null.
			var type = typeof(T) == typeof(Renderer) ? typeof(MeshRenderer) : typeof(T);
			return type.Assembly == typeof(GameObject).Assembly && !type.IsAbstract && typeof(Component).IsAssignableFrom(type) && type != typeof(MonoBehaviour) ? (T)(object)this.Add(type) : default;
		}

		public T GetComponentInParent<T>()
		{
			for (var t = this.transform; t != null; t = t.parent)
				foreach (var c in t.gameObject.components.OfType<T>())
					return c;
			// Falls back to GetComponent on the root, which can add the component, while Unity
			// gives null when no parent has one.
			return this.transform.Root.gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() => this.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

		internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(this.transform.children.ToList().SelectMany(c => c.gameObject.Tree()));

		internal Component Add(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			this.components.Add(c);
			c.OnAdded();
			if (c is MonoBehaviour b && this.activeInHierarchy)
				EngineHost.Awake(b);
			return c;
		}

		internal override Object Clone()
		{
			var go = new GameObject(this.name + "(Clone)", null) { active = this.active, layer = this.layer };
			this.CopyInto(go);
			return go;
		}

		void CopyInto(GameObject go)
		{
			var t = this.transform;
			go.transform.localPosition = t.localPosition;
			go.transform.localRotation = t.localRotation;
			go.transform.localScale = t.localScale;
			((RectTransform)go.transform).CopyRect((RectTransform)t);
			foreach (var c in this.components.Where(c => !(c is Transform) && !go.components.Any(e => e.GetType() == c.GetType())))
			{
				var copy = (Component)c.Clone();
				copy.gameObject = go;
				go.components.Add(copy);
				if (copy is MonoBehaviour b)
				{
					b.awoken = b.started = false;
					if (go.activeInHierarchy)
						EngineHost.Awake(b);
				}
			}
			foreach (var child in t.children)
			{
				var cg = child.gameObject;
				cg.CopyInto(new GameObject(cg.name, go.transform) { active = cg.active, layer = cg.layer });
			}
		}
	}
}
