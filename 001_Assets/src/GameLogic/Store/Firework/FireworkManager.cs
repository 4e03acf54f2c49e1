using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
	/// <summary>
	/// Spawns fireworks at random spots for a fixed time and destroys each one after LifeTime.
	/// </summary>
	public class FireworkManager
	{
		private const float Duration = 3f;
		private const float Interval = 0.3f;
		private const float LifeTime = 2f;
		private const int TypeCount = 3;

		private readonly GameObject Parent;
		private readonly float Z;
		private readonly System.Random Random = new System.Random();
		private readonly Dictionary<IFxObject, float> FireworkDictionary = new Dictionary<IFxObject, float>();

		private float Time;
		private float EndTime;
		private float NextTime;

		public FireworkManager(GameObject parent, float z)
		{
			Parent = parent;
			Z = z;
		}

		public void Start()
		{
			// Restarting while a show runs only moves the window. Fireworks already spawned keep
			// their own expiry.
			EndTime = Time + Duration;
			NextTime = Time;
			SoundManager.Instance.Play(SoundType.HogFirework);
		}

		public void OnUpdate(float elapse)
		{
			Time += elapse;

			// Window is [Time, Time + 3), one spawn every 0.3 s: about ten fireworks, at offsets
			// 0, 0.3 … 2.7. At most one spawn per update, so after a long frame the missed spawns
			// follow on later frames.
			if (Time < EndTime && Time >= NextTime)
			{
				NextTime += Interval;
				var width = LinearSpaceHelper.VirtualScreenSpace.Width * 0.35f;
				var height = LinearSpaceHelper.VirtualScreenSpace.Height * 0.3f;
				var position = new Vector3(((float)Random.NextDouble()).Interpolate(-width, width), ((float)Random.NextDouble()).Interpolate(-height, height), Z);
				FireworkDictionary.Add(F3DHelper.CreateFireworks(Random.Next(TypeCount), Parent, position), Time + LifeTime);
			}

			// ToList snapshots the expired keys, because removing from the dictionary while
			// enumerating it would throw.
			foreach (var firework in FireworkDictionary.Where(pair => pair.Value <= Time).Select(pair => pair.Key).ToList())
			{
				firework.Destroy();
				FireworkDictionary.Remove(firework);
			}
		}
	}
}
