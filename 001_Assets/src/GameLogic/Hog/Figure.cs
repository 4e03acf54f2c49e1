/*
 * A shape made of line segments, used to place points on its outline. GetRandomPosition picks a
 * segment and a point along it with a small jitter. GetSnakePosition treats the segments as one
 * looped path: it turns time and snake index into a distance along the path, wraps it to the total
 * length, and walks the segments to find the point. Segment lengths weight vertical distance by
 * half.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Figure
    {
        public struct Line
        {
            public readonly Vector2 StartPos;
            public readonly Vector2 EndPos;
            public readonly float Length; 

            public Line(Vector2 startPos, Vector2 endPos)
            {
                StartPos = startPos;
                EndPos = endPos;

                var l = endPos - startPos;
                // The vertical component is halved before measuring, so (0,0) to (0,2) has length
                // 1 and (0,0) to (3,4) has length sqrt(13), about 3.61.
                l.y = l.y / 2f;

                Length = l.magnitude;
            }
        }

        private List<Line> LineList;
        private float TotalLength;

        public Figure(List<Line> lineList)
        {
            LineList = lineList;

            TotalLength = LineList.Sum(l => l.Length);
        }

        public Vector2 GetRandomPosition(System.Random random)
        {
            var line = Helper.GetRandom(LineList, random);
            var value = (float)random.NextDouble();

            // Jitter in [-0.05, 0.05) on each axis, added after interpolation so the point can sit
            // slightly off the segment.
            var delta = new Vector2((float)(random.NextDouble() * 0.1 - 0.05), 
                (float)(random.NextDouble() * 0.1 - 0.05));

            return new Vector2(Helper.Interpolate(value, line.StartPos.x, line.EndPos.x) + delta.x,
                Helper.Interpolate(value, line.StartPos.y, line.EndPos.y)  + delta.y);
        }

        public Vector2 GetSnakePosition(float totalShift, int snakeIndex, HogStartSettings startSettings)
        {
            // Distance grows with time and is offset per index, so snakes with consecutive indices
            // are spaced by a fixed distance along the path.
            var shift = totalShift * GameplayHelper.SnakeSpeedBase * startSettings.SnakeSpeed + snakeIndex * GameplayHelper.SnakeDensityBase * startSettings.SnakeDensity;
            // Wraps the distance into [0, TotalLength). With a total of 10, 23.5 becomes 3.5 and
            // -1 becomes 9.
            shift -= Mathf.Floor(shift / TotalLength) * TotalLength;

            var line = SelectLine(ref shift);
            // The remaining shift is the distance into the chosen segment, so this is its
            // fraction. In the SelectLine example it is 1.5 / 3 = 0.5.
            var value = shift / line.Length;

            return new Vector2(Helper.Interpolate(value, line.StartPos.x, line.EndPos.x),
                Helper.Interpolate(value, line.StartPos.y, line.EndPos.y));
        }

        /// <summary>
        /// Subtracts whole segment lengths until the shift fits. With lengths 2, 3, 5 and shift
        /// 3.5, the first segment leaves 1.5, which fits the second segment. The last segment is
        /// returned if rounding leaves the shift past every segment.
        /// </summary>
        private Line SelectLine(ref float shift)
        {
            foreach (var line in LineList)
            {
                if (shift <= line.Length)
                {
                    return line;
                }

                shift -= line.Length;
            }

            return LineList.Last();
        }
    }
}
