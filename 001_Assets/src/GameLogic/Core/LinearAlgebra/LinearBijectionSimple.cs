/*
 * Maps a value linearly between two ranges in either direction. Each call runs the value through
 * Helper.BackInterpolate over its source range and then through Helper.Interpolate over the target
 * range.
 */
using Utils;

namespace GameLogic
{
	public class LinearBijectionSimple
	{
		public float Space1Start;
		public float Space1End;
		public float Space2Start;
		public float Space2End;

		public LinearBijectionSimple(float space1Start, float space1End, float space2Start, float space2End)
		{
			this.Space1Start = space1Start;
			this.Space1End = space1End;
			this.Space2Start = space2Start;
			this.Space2End = space2End;
		}

		/// <summary>
		/// Space 1 is the source range here. MapToSpace1 swaps the two roles, so the pair share one
		/// set of bounds.
		/// </summary>
		public float MapToSpace2(float space1Value)
		{
			return Helper.Interpolate(Helper.BackInterpolate(space1Value, this.Space1Start, this.Space1End),
			                          this.Space2Start, this.Space2End);
		}

		public float MapToSpace1(float space2Value)
		{
			return Helper.Interpolate(Helper.BackInterpolate(space2Value, this.Space2Start, this.Space2End),
			                          this.Space1Start, this.Space1End);
		}
	}
}
