/*
 * Passes row count, column count and level index to the base settings and fixes the puzzle type to
 * Puzzle6SwapRowColumn.
 */
namespace GameLogic
{
    public class Puzzle6PuzzleStartSettings : PuzzleStartSettings
    {
        public Puzzle6PuzzleStartSettings(int row, int column, Index2<LevelSet> levelIndex) : base(row, column, DataBaseLib.PuzzleType.Puzzle6SwapRowColumn, levelIndex)
        {
        }
    }
}
