using System;

namespace Utils
{
	public class SimpleAnimator
	{
		private float Duration;
		private float Time;

		public SimpleAnimator(float duration)
		{
			Duration = duration;
		}

		public bool InProgress { get; private set; }

		public bool Finished { get; private set; }

		public float Progress => Math.Min(1f, Time / Duration);

		public void Start()
		{
			Time = 0f;
			InProgress = true;
			Finished = false;
		}

		public void Start(float duration)
		{
			Duration = duration;
			Start();
		}

		public void Stop()
		{
			InProgress = false;
			Finished = false;
		}

		public void OnUpdate(float elapse)
		{
			InProgress = InProgress && !Finished;
			Finished = false;
			if (!InProgress)
				return;
			Time += elapse;
			Finished = Time >= Duration;
		}
	}
}
