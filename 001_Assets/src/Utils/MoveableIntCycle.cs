using System;

namespace Utils
{
	public class MoveableIntCycle
	{
		private readonly int Count;
		private readonly float Cycle;
		private readonly MoveableFloat Value = new MoveableFloat(0f);
		private int Current;

		public MoveableIntCycle(int count, int cycle)
		{
			Count = count;
			Cycle = cycle;
		}

		public float CurrentFloat => Value.Current * Cycle / Count;

		public void Set(int value)
		{
			Current = value;
			Value.Set(value);
		}

		public void Shift(int delta, int speed, Func<float, float> func)
		{
			Current += delta;
			Value.MoveToWithConstTime(Current, speed, func);
		}

		public void OnUpdate(float elapse)
		{
			Value.OnUpdate(elapse);
		}
	}
}
