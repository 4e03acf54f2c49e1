/*
 * Start settings for the row/column swap puzzle: grid size, level index, and an Iteration count
 * that drives the shuffle loop in Generate.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class Puzzle8StartSettings : PuzzleStartSettings
    {
        public readonly int Iteration;

        public Puzzle8StartSettings(int iteration, int row, int column, Index2<LevelSet> levelIndex) : base(row, column, PuzzleType.Puzzle8SwapVerticalHorizontal, levelIndex)
        {
            Iteration = iteration;
        }
    }
}
