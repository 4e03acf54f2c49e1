using System;

namespace Utils
{
	public class MoveableFloat : IProcessStatus
	{
		private float Begin;
		private float End;
		private float Speed;
		private Func<float, float> Func;

		public MoveableFloat(float value)
		{
			Set(value);
		}

		public float Current { get; private set; }

		public float Alpha { get; private set; }

		public bool IsMoving { get; private set; }

		public bool Ended => !IsMoving;

		public void Set(float value)
		{
			Current = value;
			Begin = value;
			End = value;
			Alpha = 0f;
			IsMoving = false;
		}

		public void SetEnd(float value)
		{
			End = value;
			if (!IsMoving)
				Current = value;
		}

		public void OnUpdate(float elapse)
		{
			if (!IsMoving)
				return;
			Alpha = Math.Min(1f, Alpha + elapse * Speed);
			IsMoving = Alpha < 1f;
			Current = IsMoving ? Func(Alpha).Interpolate(Begin, End) : End;
		}

		public IProcessStatus MoveToWithConstTime(float end, float speed, Func<float, float> func, MoveableProcessType processType = MoveableProcessType.Process)
		{
			if (processType == MoveableProcessType.Skip)
			{
				Set(end);
				return this;
			}
			Begin = Current;
			End = end;
			Speed = speed;
			Func = func;
			Alpha = 0f;
			IsMoving = true;
			return this;
		}

		public void MoveTo(float end, float speed, Func<float, float> func)
		{
			MoveToWithConstTime(end, speed / Math.Abs(end - Current), func);
		}
	}
}
