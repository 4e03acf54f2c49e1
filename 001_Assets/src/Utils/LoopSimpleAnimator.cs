namespace Utils
{
	public class LoopSimpleAnimator
	{
		private readonly float Duration;
		private float Time;

		public LoopSimpleAnimator(float duration)
		{
			Duration = duration;
		}

		public bool InProgress { get; private set; }

		public float Progress => Time / Duration;

		public void SetEnable(bool enable)
		{
			InProgress = enable;
			Time = 0f;
		}

		public void OnUpdate(float elapse)
		{
			if (InProgress)
				Time = (Time + elapse) % Duration;
		}
	}
}
