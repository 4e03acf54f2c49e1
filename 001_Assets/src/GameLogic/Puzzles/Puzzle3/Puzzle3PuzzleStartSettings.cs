/*
 * Start settings for the rotation puzzle, which needs only grid size and level.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class Puzzle3PuzzleStartSettings : PuzzleStartSettings
    {
        public Puzzle3PuzzleStartSettings(int row, int column, Index2<LevelSet> levelIndex)
            : base(row, column, PuzzleType.Puzzle3Rotate, levelIndex)
        {
        }
    }
}
