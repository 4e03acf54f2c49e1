/*
 * Start settings for the memory puzzle, adding the number of distinct images and the size of a
 * matching group to the grid size and level.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class Puzzle2PuzzleStartSettings : PuzzleStartSettings
    {
        public readonly int ImageCount;
        public readonly int MatchCount;

        public Puzzle2PuzzleStartSettings(int imageCount, int matchCount, int row, int column, Index2<LevelSet> levelIndex)
            : base(row, column, PuzzleType.Puzzle2Memory, levelIndex)
        {
            ImageCount = imageCount;
            MatchCount = matchCount;
        }
    }
}
