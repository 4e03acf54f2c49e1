using System;

namespace Utils
{
	public class MoveableInt
	{
		private readonly MoveableFloat Value = new MoveableFloat(0f);

		public int CurrentInt { get; private set; }

		public float CurrentFloat => Value.Current;

		public void Set(int value)
		{
			CurrentInt = value;
			Value.Set(value);
		}

		public void MoveTo(int value, float speed, Func<float, float> func, bool constTime)
		{
			CurrentInt = value;
			if (constTime)
				Value.MoveToWithConstTime(value, speed, func);
			else
				Value.MoveTo(value, speed, func);
		}

		public void Shift(int delta, float speed, Func<float, float> func, bool constTime)
		{
			MoveTo(CurrentInt + delta, speed, func, constTime);
		}

		public void OnUpdate(float elapse)
		{
			Value.OnUpdate(elapse);
		}
	}
}
