using System;
using System.Collections.Generic;
using System.Linq;

namespace Utils
{
	public static class AnimationPointHelper
	{
		public static float Calc(this IEnumerable<AnimationPoint<float>> points, float time)
		{
			return points.Calc(time, Helper.Interpolate);
		}

		public static T Calc<T>(this IEnumerable<AnimationPoint<T>> points, float time, Func<float, T, T, T> interpolate)
		{
			var previous = points.First();
			foreach (var point in points)
			{
				if (time <= point.Time)
					return point.Time > previous.Time ? interpolate(Helper.BackInterpolate(time, previous.Time, point.Time), previous.Value, point.Value) : point.Value;
				previous = point;
			}
			return previous.Value;
		}
	}
}
