/*
 * Shared geometry and setup helpers for the puzzles. Grid coordinates map to local positions with
 * the column on x and the negated row on y, and the layer constants give depths that positions
 * negate into z. It also builds the start settings matching a level's puzzle type and forms
 * background texture names.
 */
using Utils;
using UnityEngine;
using DataBaseLib;

namespace GameLogic
{
    public static class PuzzleHelper
    {
        /// <summary>
        /// Depths stacked by role; positions use their negation, so LayerTileMove1 gives z -2 and
        /// LayerTileMirror gives z -3.
        /// </summary>
        public const float LayerTileCollider = 0.0f;
        public const float LayerTile = 0.5f;
        public const float LayerTileSelection = 1f;
        public const float LayerTileMove1 = 2f;
        public const float LayerTileMove2 = 2.2f;
        public const float LayerTileMirror = 3f;

        /// <summary>
        /// Value1 is the row and Value2 the column: row 2, column 3 at the default layer gives (3,
        /// -2, -0.5).
        /// </summary>
        public static Vector3 GetPositionLocal<T>(this Index2<T> coord, float z = LayerTile) where T : SetInfo2<T>
        {
            return new Vector3(GetXLocal(coord.Value2), GetYLocal(coord.Value1), -z);
        }

        public static float GetYLocal(float row)
        {
            return -row;
        }

        public static float GetXLocal(float column)
        {
            return column;
        }

        /// <summary>
        /// Inverse of GetPositionLocal; the 0.5 offsets give each tile the unit square around its
        /// center, so (3.2, -1.9) becomes SmartFloor of 2.4 and 3.7, i.e. row 2 and column 3 when
        /// it floors.
        /// </summary>
        public static Index2<T> GetCoord<T>(this Vector3 position) where T : SetInfo2<T>
        {
            var row = (0.5f - position.y).SmartFloor();
            var column = (0.5f + position.x).SmartFloor();
            return new Index2<T>(row, column);
        }

        /// <summary>
        /// Center of the grid at z 0: 4 columns and 3 rows give (1.5, -1, 0).
        /// </summary>
        public static Vector3 GetCenterBackgroundPositionLocal<T>(this SetInfo2<T> setInfo, float z) where T : SetInfo2<T>
        {
            return new Vector3(GetXLocal((setInfo.ColumnCount - 1) / 2f), GetYLocal((setInfo.RowCount - 1) / 2f));
        }

        public static Vector3 GetCenterBackgroundScaleLocal<T>(this SetInfo2<T> setInfo) where T : SetInfo2<T>
        {
            // Abs undoes the row negation, so the scale's y is positive: 3 rows give 3.
            return new Vector3(GetXLocal(setInfo.ColumnCount), Mathf.Abs(GetYLocal(setInfo.RowCount)), 1f);
        }

        public static PuzzleStartSettings GetPuzzleStartSetting(this DataBase dataBase, Index2<LevelSet> levelIndex)
        {
            // Looks up the puzzle table of the level's episode, then builds settings from it.
            return GetPuzzleStartSetting(DataBaseHelper.GetPuzzleTable(dataBase, levelIndex.GetEpisodeIndex()), levelIndex);
        }

        /// <summary>
        /// One settings type per puzzle type, with row, column and level index taken from the
        /// table; some types add fixed counts. A type without a case throws
        /// ImpossibleCaseException.
        /// </summary>
        public static PuzzleStartSettings GetPuzzleStartSetting(PuzzleTable puzzleTable, Index2<LevelSet> levelIndex)
        {
            switch (puzzleTable.PuzzleType)
            {
                case PuzzleType.Puzzle1Swap:
                    return new Puzzle1PuzzleStartSettings(iteration: 100, puzzleTable.Row, puzzleTable.Column, levelIndex);
                
                case PuzzleType.Puzzle2Memory:
                return new Puzzle2PuzzleStartSettings(puzzleTable.Puzzle2ImageCount, puzzleTable.Puzzle2MatchCount, puzzleTable.Row, puzzleTable.Column, levelIndex);
                
                case PuzzleType.Puzzle3Rotate:
                    return new Puzzle3PuzzleStartSettings(puzzleTable.Row, puzzleTable.Column, levelIndex);
                
                case PuzzleType.Puzzle4Fiftteen:
                    return new Puzzle4PuzzleStartSettings(holeCount: puzzleTable.Puzzle4HoleCount, iteration: 100, puzzleTable.Row, puzzleTable.Column, levelIndex); 
                
                case PuzzleType.Puzzle5Shift:
                    return new Puzzle5PuzzleStartSettings(5, puzzleTable.Row, puzzleTable.Column, levelIndex); 
                
                case PuzzleType.Puzzle6SwapRowColumn:
                    return new Puzzle6PuzzleStartSettings(puzzleTable.Row, puzzleTable.Column, levelIndex); 
                
                case PuzzleType.Puzzle7SwapNearMirror:
                    return new Puzzle7StartSettings(puzzleTable.Row, puzzleTable.Column, levelIndex);

                case PuzzleType.Puzzle8SwapVerticalHorizontal:
                    return new Puzzle8StartSettings(30, puzzleTable.Row, puzzleTable.Column, levelIndex);

                case PuzzleType.Puzzle9SwapNearDiagonal:
                    return new Puzzle9StartSettings(30, puzzleTable.Row, puzzleTable.Column, levelIndex);

                case PuzzleType.Puzzle10SwapCenterToTop:
                    return new Puzzle10StartSettings(30, puzzleTable.Row, puzzleTable.Column, levelIndex);

                default:
                    throw new ImpossibleCaseException();
            }
        }
        /// <summary>
        /// The two background texture names differ only in their suffix, _orig or _small, after the
        /// episode number formatted by Helper.Digit2.
        /// </summary>
        public static string GetPuzzleBackgroundOrigTextureName(Index1<EpisodeSet> episodeIndex)
        {
            return $"puzzle_{Helper.Digit2(episodeIndex.Value)}_orig";
        }
        public static string GetPuzzleBackgroundSmallTextureName(Index1<EpisodeSet> episodeIndex)
        {
            return $"puzzle_{Helper.Digit2(episodeIndex.Value)}_small";
        }
    }
}
