// Stand-in for UnityEngine.Transform and RectTransform: parent/children hierarchy with TRS matrix math.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get => this.parentTransform; set => SetParent(value); }
		public int childCount => this.children.Count;
		internal Transform Root => this.parentTransform == null ? this : this.parentTransform.Root;

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				var m = Matrix4x4.TRS(this.localPosition, this.localRotation, this.localScale);
				return this.parentTransform == null ? m : this.parentTransform.localToWorldMatrix * m;
			}
		}

		public Matrix4x4 worldToLocalMatrix => this.localToWorldMatrix.inverse;

		public Vector3 position
		{
			get => this.parentTransform == null ? this.localPosition : this.parentTransform.localToWorldMatrix.MultiplyPoint(this.localPosition);
			set => this.localPosition = this.parentTransform == null ? value : this.parentTransform.worldToLocalMatrix.MultiplyPoint(value);
		}

		public Quaternion rotation
		{
			get => this.parentTransform == null ? this.localRotation : this.parentTransform.rotation * this.localRotation;
			set => this.localRotation = this.parentTransform == null ? value : Quaternion.Inverse(this.parentTransform.rotation) * value;
		}

		internal Vector3 lossyScale => this.parentTransform == null ? this.localScale : Vector3.Scale(this.parentTransform.lossyScale, this.localScale);

		public Vector3 TransformVector(Vector3 vector) => this.localToWorldMatrix.MultiplyVector(vector);

		public void SetParent(Transform parent) => SetParent(parent, true);

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 pos = this.position, scale = this.lossyScale;
			var rot = this.rotation;
			(this.parentTransform?.children ?? EngineHost.roots).Remove(this);
			this.parentTransform = parent;
			(parent?.children ?? EngineHost.roots).Add(this);
			if (worldPositionStays)
			{
				this.position = pos;
				this.rotation = rot;
				var s = parent == null ? Vector3.one : parent.lossyScale;
				this.localScale = new Vector3(Div(scale.x, s.x), Div(scale.y, s.y), Div(scale.z, s.z));
			}
			if (this.gameObject.activeInHierarchy)
				this.gameObject.SetActive(true);
		}

		static float Div(float a, float b) => b == 0 ? a : a / b;

		public Transform GetChild(int index) => this.children[index];

		public void SetSiblingIndex(int index)
		{
			var list = this.parentTransform?.children ?? EngineHost.roots;
			list.Remove(this);
			list.Insert(Math.Clamp(index, 0, list.Count), this);
		}

		/// <summary>
		/// A name that matches no child makes a new GameObject of that name under this transform,
		/// so this never returns null, unlike Unity, which returns null.
		/// </summary>
		public Transform Find(string name)
		{
			var path = name.Split('/', 2);
			var child = this.children.FirstOrDefault(c => c.name == path[0]) ?? new GameObject(path[0], this).transform;
			return path.Length > 1 ? child.Find(path[1]) : child;
		}

		public IEnumerator GetEnumerator() => this.children.ToList().GetEnumerator();
	}

	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// Here this is just the x and y of localPosition, without the anchor and pivot offsets
		/// Unity applies.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get => this.localPosition;
			set => this.localPosition = new Vector3(value.x, value.y, this.localPosition.z);
		}

		/// <summary>
		/// Sets sizeDelta directly to the size, which equals Unity's result only when both anchors
		/// on that axis coincide.
		/// </summary>
		public void SetSizeWithCurrentAnchors(Axis axis, float size) =>
			this.sizeDelta = axis == Axis.Horizontal ? new Vector2(size, this.sizeDelta.y) : new Vector2(this.sizeDelta.x, size);

		internal void CopyRect(RectTransform r)
		{
			this.sizeDelta = r.sizeDelta;
			this.anchorMin = r.anchorMin;
			this.anchorMax = r.anchorMax;
		}
	}
}
