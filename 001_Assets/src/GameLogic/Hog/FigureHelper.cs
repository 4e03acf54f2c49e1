/*
 * Builds fixed line drawings, each a Figure made of line segments, from points that P maps out of
 * a unit square. Each shape is either sampled from a curve and joined as a path, or listed as
 * separate segment pairs. Path joins n points into n - 1 lines. Closed first repeats the start
 * point, giving n lines.
 */
using System.Linq;
using UnityEngine;

namespace GameLogic
{
	public static class FigureHelper
	{
		public static readonly Figure FigureRound = Closed(Points(24, a => P(Mathf.Cos(a * 2 * Mathf.PI), Mathf.Sin(a * 2 * Mathf.PI))));

		public static readonly Figure FigureSquare = Closed(P(-1, -1), P(-1, 1), P(1, 1), P(1, -1));

		public static readonly Figure FigureTriangle = Closed(P(-1, -1), P(0, 1), P(1, -1));

		public static readonly Figure FigureCross = Segments(P(-1, 0), P(1, 0), P(0, -1), P(0, 1));

		public static readonly Figure FigureLines = Segments(P(-2, -0.8f), P(2, -0.8f), P(-2, 0), P(2, 0), P(-2, 0.8f), P(2, 0.8f));

		public static readonly Figure FigureSpiral = Path(Points(48, a => P(a * Mathf.Cos(a * 6 * Mathf.PI), a * Mathf.Sin(a * 6 * Mathf.PI))));

		public static readonly Figure FigureH = Segments(P(-1, -1), P(-1, 1), P(1, -1), P(1, 1), P(-1, 0), P(1, 0));

		public static readonly Figure FigureHeart = Closed(Points(32, a => Heart(a * 2 * Mathf.PI)));

		/// <summary>
		/// Maps x and y from -1..1 into 0.275..0.725 and 0.05..0.95, so P(1, 1) is (0.725, 0.95).
		/// FigureLines uses an x of 2, which reaches 0.05 and 0.95 horizontally.
		/// </summary>
		private static Vector2 P(float x, float y)
		{
			return new Vector2(0.5f + x * 0.225f, 0.5f + y * 0.45f);
		}

		private static Vector2 Heart(float t)
		{
			var sin = Mathf.Sin(t);
			return P(16 * sin * sin * sin / 17, (13 * Mathf.Cos(t) - 5 * Mathf.Cos(2 * t) - 2 * Mathf.Cos(3 * t) - Mathf.Cos(4 * t)) / 17);
		}

		/// <summary>
		/// Samples at i / count for i from 0 to count - 1, so the end value 1 is never reached. The
		/// round and heart shapes rely on Closed to rejoin the start.
		/// </summary>
		private static Vector2[] Points(int count, System.Func<float, Vector2> point)
		{
			return Enumerable.Range(0, count).Select(i => point((float)i / count)).ToArray();
		}

		private static Figure Path(params Vector2[] points)
		{
			return new Figure(points.Skip(1).Select((point, i) => new Figure.Line(points[i], point)).ToList());
		}

		private static Figure Closed(params Vector2[] points)
		{
			return Path(points.Concat(new[] { points[0] }).ToArray());
		}

		/// <summary>
		/// Takes points two at a time as separate lines. An odd last point is dropped.
		/// </summary>
		private static Figure Segments(params Vector2[] points)
		{
			return new Figure(Enumerable.Range(0, points.Length / 2).Select(i => new Figure.Line(points[2 * i], points[2 * i + 1])).ToList());
		}
	}
}
