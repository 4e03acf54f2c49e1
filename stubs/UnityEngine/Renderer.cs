// Stand-in for UnityEngine renderers (Renderer, MeshRenderer, SpriteRenderer, TrailRenderer), MeshFilter, Mesh and Material.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material instance;

		public string sortingLayerName { get; set; } = "Default";
		public Material sharedMaterial { get; set; }

		// One slot, as in Unity: reading material first puts an instance of the shared material in the slot.

		public Material material
		{
			get
			{
				if (this.sharedMaterial == null || this.sharedMaterial != this.instance)
					this.sharedMaterial = this.instance = this.sharedMaterial == null ? new Material { name = this.name } : Object.Instantiate(this.sharedMaterial);
				return this.sharedMaterial;
			}
			set => this.sharedMaterial = value;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public sealed class TrailRenderer : Renderer
	{
		public float startWidth { get; set; } = 1;
	}

	public sealed class MeshFilter : Component
	{
		Mesh meshValue;

		public Mesh mesh => this.meshValue ?? (this.meshValue = new Mesh { name = this.name });
	}

	public sealed class Mesh : Object
	{
		public Color32[] colors32 { get; set; }
		public Vector2[] uv { get; set; }
	}

	public class Material : Object
	{
		internal Dictionary<string, object> properties = new Dictionary<string, object>();

		public Texture mainTexture => this.properties.TryGetValue("_MainTex", out var t) ? (Texture)t : null;

		public void SetColor(string name, Color value) => this.properties[name] = value;
		public void SetTexture(string name, Texture value) => this.properties[name] = value;
		public void SetTextureScale(string name, Vector2 value) => this.properties[name + "_ST.scale"] = value;
		public void SetTextureOffset(string name, Vector2 value) => this.properties[name + "_ST.offset"] = value;

		internal override Object Clone()
		{
			var m = (Material)base.Clone();
			m.name = this.name + " (Instance)";
			m.properties = new Dictionary<string, object>(this.properties);
			return m;
		}
	}
}
