// Stand-in for UnityEngine.Camera (orthographic), Ray, RaycastHit, Collider (a box around its object) and Physics ray casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		float? aspectValue;

		/// <summary>
		/// Found by the name Main Camera, which this stub's Find and GetComponent may create when
		/// missing, while Unity uses the MainCamera tag and gives null if there is none.
		/// </summary>
		public static Camera main => GameObject.Find("Main Camera").GetComponent<Camera>();

		public float orthographicSize { get; set; } = 5;
		public float aspect { get => this.aspectValue ?? (float)Screen.width / Screen.height; set => this.aspectValue = value; }
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public RenderTexture targetTexture { get; set; }
		public Matrix4x4 projectionMatrix => Matrix4x4.Ortho(this.orthographicSize * this.aspect, this.orthographicSize, 0.3f, 1000);

		internal override void OnAdded()
		{
			if (this.transform.localPosition.Equals(Vector3.zero))
				this.transform.localPosition = new Vector3(0, 0, -10);
		}

		/// <summary>
		/// Render does nothing in this stub, while Unity draws the camera's view.
		/// </summary>
		public void Render()
		{
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var l = this.transform.worldToLocalMatrix.MultiplyPoint(position);
			return new Vector3((l.x / (this.orthographicSize * this.aspect) + 1) * this.pixelWidth / 2, (l.y / this.orthographicSize + 1) * this.pixelHeight / 2, l.z);
		}

		public Ray ScreenPointToRay(Vector3 pos)
		{
			var l = new Vector3((pos.x * 2 / this.pixelWidth - 1) * this.orthographicSize * this.aspect, (pos.y * 2 / this.pixelHeight - 1) * this.orthographicSize, 0);
			return new Ray(this.transform.localToWorldMatrix.MultiplyPoint(l), this.transform.rotation * Vector3.forward);
		}
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 origin { get; }
		public Vector3 direction { get; }
	}

	public struct RaycastHit
	{
		public float distance { get; internal set; }
		public Vector2 textureCoord { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform => this.collider?.transform;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		internal bool Hit(Ray ray, out RaycastHit hit)
		{
			hit = default;
			var c = this.transform.position;
			var s = this.transform.lossyScale;
			var e = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
			float near = 0, far = float.MaxValue;
			for (var i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], min = c[i] - e[i], max = c[i] + e[i];
				if (Math.Abs(d) < 1e-9f)
				{
					if (o < min || o > max)
						return false;
					continue;
				}
				float t0 = (min - o) / d, t1 = (max - o) / d;
				near = Math.Max(near, Math.Min(t0, t1));
				far = Math.Min(far, Math.Max(t0, t1));
			}
			if (near > far)
				return false;
			var p = ray.origin + ray.direction * near;
			hit = new RaycastHit { distance = near, collider = this, textureCoord = new Vector2(e.x > 0 ? (p.x - c.x + e.x) / (2 * e.x) : 0.5f, e.y > 0 ? (p.y - c.y + e.y) / (2 * e.y) : 0.5f) };
			return true;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (var c in EngineHost.Live<Collider>())
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Hit(ray, out var hit) && hit.distance <= maxDistance)
					hits.Add(hit);
			// Sorted nearest first here, while Unity leaves the order of RaycastAll results
			// undefined.
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			var hits = RaycastAll(ray, float.MaxValue, DefaultRaycastLayers);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}
	}
}
