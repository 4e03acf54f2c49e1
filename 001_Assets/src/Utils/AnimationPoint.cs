namespace Utils
{
	public struct AnimationPoint<T>
	{
		public readonly float Time;
		public readonly T Value;

		public AnimationPoint(float time, T value)
		{
			Time = time;
			Value = value;
		}
	}
}
