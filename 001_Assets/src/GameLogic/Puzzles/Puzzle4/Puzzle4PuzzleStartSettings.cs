/*
 * Start settings for the sliding-tile puzzle; they add the hole count and the number of scramble
 * iterations to the shared row, column and level data.
 */
using Utils;
using DataBaseLib;

namespace GameLogic
{
    public class Puzzle4PuzzleStartSettings : PuzzleStartSettings
    {
        public readonly int HoleCount;
        public readonly int Iteration;

        public Puzzle4PuzzleStartSettings(int holeCount, int iteration, int row, int column, Index2<LevelSet> levelIndex) : base(row, column,
            PuzzleType.Puzzle4Fiftteen, levelIndex)
        {
            HoleCount = holeCount;
            Iteration = iteration;
        }
    }
}
