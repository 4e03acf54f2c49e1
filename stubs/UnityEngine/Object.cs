// Stand-in for UnityEngine.Object and the component base classes Component, Behaviour, MonoBehaviour.
namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator ==(Object x, Object y) => x is null || x.destroyed ? y is null || y.destroyed : ReferenceEquals(x, y);
		public static bool operator !=(Object x, Object y) => !(x == y);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => this.name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj)
		{
			if (obj != null)
				EngineHost.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target is Component c ? c.gameObject : target as GameObject;
			if (go != null)
				go.transform.Root.gameObject.dontDestroy = true;
		}

		/// <summary>
		/// Goes through Clone, which for Object and Component copies the fields and keeps the name;
		/// Unity's Instantiate adds (Clone) to the name and copies a component's whole GameObject.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object => (T)original.Clone();

		internal virtual Object Clone()
		{
			var o = (Object)MemberwiseClone();
			o.destroyed = false;
			return o;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => this.gameObject.transform;
		public override string name { get => this.gameObject.name; set => this.gameObject.name = value; }

		public T GetComponent<T>() => this.gameObject.GetComponent<T>();

		internal virtual void OnAdded() { }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
	}
}
