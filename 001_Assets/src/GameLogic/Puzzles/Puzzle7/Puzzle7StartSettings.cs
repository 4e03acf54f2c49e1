/*
 * Fixes the puzzle type to the near-swap mirror mode and passes board size and level index to the
 * base.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
	public class Puzzle7StartSettings : PuzzleStartSettings
	{
		public Puzzle7StartSettings(int row, int column, Index2<LevelSet> levelIndex)
			: base(row, column, PuzzleType.Puzzle7SwapNearMirror, levelIndex)
		{
		}
	}
}
