/*
 * Defines FX objects built from prefab instances. F3DFxObject requires an IF3DMono component and
 * tells it when spawned and before destruction. SimpleFxObject only creates and destroys.
 * TrailFlashFxObject changes its scale over time, but only when the caller drives OnUpdate with
 * frame time.
 */
using System;
using UnityEngine;
using Utils;

namespace GameLogic
{
	public class F3DFxObject : IFxObject
	{
		public readonly GameObject GameObject;

		public F3DFxObject(string prefab)
		{
			GameObject = RenderHelper.CreateGameObject(prefab);
			var component = GameObject.GetComponent<IF3DMono>();

			if (component == null)
			{
				// This check runs after the instance is created, so it throws with the GameObject
				// already made.
				throw new Exception(string.Format("Prefab {0} has no component IF3DMono", Helper.Envelope(prefab)));
			}

			component.OnSpawned();
		}

		public void Destroy()
		{
			var component = GameObject.GetComponent<IF3DMono>();

			if (component == null)
			{
				throw new Exception(string.Format("Gameobject {0} has no component IF3DMono", Helper.Envelope(GameObject.name)));
			}

			// The component is told before the GameObject is destroyed.
			component.OnDespawned();
			RenderHelper.DestroyGameObject(GameObject);
		}
	}

	public class SimpleFxObject : IFxObject
	{
		public readonly GameObject GameObject;

		public SimpleFxObject(string prefab)
		{
			GameObject = RenderHelper.CreateGameObject(prefab);
		}

		public Transform Transform { get { return GameObject.transform; } }

		public void Destroy()
		{
			RenderHelper.DestroyGameObject(GameObject);
		}
	}

	public class TrailFlashFxObject : SimpleFxObject
	{
		const float Duration = 1;
		const float MaxScale = 5;
		/// <summary>
		/// Total time accumulated from OnUpdate calls. It is never reset.
		/// </summary>
		private float  Time;

		public TrailFlashFxObject() : base("Forge3d/TrailFlash")
		{
		}

		public void OnUpdate(float elapse)
		{
			Time += elapse;

			float scale;

			// After Duration (1 second) the scale stays at 0.
			if (Time > Duration)
			{
				scale = 0;
			}
			else
			{
				// Scale is Helper.Impulse of the elapsed fraction of Duration, placed into the
				// 0..MaxScale range.
				scale = Helper.Interpolate(Helper.Impulse(Time / Duration), 0, MaxScale);
			}

			GameObject.transform.localScale = RenderHelper.FloatToScale(scale);
		}
	}
}
