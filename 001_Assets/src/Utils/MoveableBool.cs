using System;
using GameLogic;

namespace Utils
{
	public class MoveableBool : IProcessStatus
	{
		private float SpeedUp = 1f;
		private float SpeedDown = 1f;

		public readonly VersionBool IsZeroVersion = new VersionBool();
		public readonly VersionBool IsOneVersion = new VersionBool();

		public MoveableBool(bool value)
		{
			Set(value, MoveableProcessType.Skip);
		}

		public bool ValueBool { get; private set; }

		public float ValueFloat { get; private set; }

		public bool Ended => ValueFloat == (ValueBool ? 1f : 0f);

		public bool IsZero()
		{
			return ValueFloat == 0f;
		}

		public bool IsOne()
		{
			return ValueFloat == 1f;
		}

		public bool NoZero()
		{
			return !IsZero();
		}

		public void SetSpeed(float speed)
		{
			SetSpeed(speed, speed);
		}

		public void SetSpeed(float speedUp, float speedDown)
		{
			SpeedUp = speedUp;
			SpeedDown = speedDown;
		}

		public void Set(bool value)
		{
			Set(value, MoveableProcessType.Process);
		}

		public void Set(bool value, MoveableProcessType processType)
		{
			ValueBool = value;
			if (processType == MoveableProcessType.Skip)
				ValueFloat = value ? 1f : 0f;
		}

		public IProcessStatus SetWithProcessStatus(bool value)
		{
			Set(value);
			return this;
		}

		public void OnUpdate(float elapse)
		{
			ValueFloat = ValueBool ? Math.Min(1f, ValueFloat + elapse * SpeedUp) : Math.Max(0f, ValueFloat - elapse * SpeedDown);
			IsZeroVersion.Set(IsZero());
			IsOneVersion.Set(IsOne());
		}
	}
}
