/*
 * Base of per-puzzle start data (rows, columns, puzzle type, level index). Its protected
 * constructor allows only subclasses, and PuzzleState picks a controller from the subclass's
 * runtime type.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class PuzzleStartSettings
    {
        public readonly Index2<LevelSet> LevelIndex;
        public readonly PuzzleType PuzzleType;
        public readonly int Row;
        public readonly int Column;

        protected PuzzleStartSettings(int row, int column, PuzzleType puzzleType, Index2<LevelSet> levelIndex)
        {
            Row = row;
            Column = column;
            PuzzleType = puzzleType;
            LevelIndex = levelIndex;
        }
    }
}
