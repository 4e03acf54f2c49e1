/*
 * Start settings for the diagonal-swap puzzle: grid size, level index, and an Iteration count that
 * drives the shuffle loop in Generate.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class Puzzle9StartSettings : PuzzleStartSettings
    {
        public readonly int Iteration;

        public Puzzle9StartSettings(int iteration, int row, int column, Index2<LevelSet> levelIndex) : base(row, column, PuzzleType.Puzzle9SwapNearDiagonal, levelIndex)
        {
            Iteration = iteration;
        }
    }
}
