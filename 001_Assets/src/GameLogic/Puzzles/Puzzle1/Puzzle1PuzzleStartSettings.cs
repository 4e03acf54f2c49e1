/*
 * Start settings for the swap puzzle: the grid size and level pass to the base with
 * PuzzleType.Puzzle1Swap, and Iteration sets how many random pair swaps shuffle the grid.
 */
using Utils;
using DataBaseLib;

namespace GameLogic
{
    public class Puzzle1PuzzleStartSettings : PuzzleStartSettings
    {
        public readonly int Iteration;

        public Puzzle1PuzzleStartSettings(int iteration ,int row, int column, Index2<LevelSet> levelIndex) : base(row, column, PuzzleType.Puzzle1Swap, levelIndex)
        {
            Iteration = iteration;
        }
    }
}
