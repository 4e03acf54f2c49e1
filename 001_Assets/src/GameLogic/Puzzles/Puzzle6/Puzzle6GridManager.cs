/*
 * Keeps one tile render per home (right) coordinate and places each tile at the displayed (real)
 * slot given by the progress row and column maps. The constructor builds the background, the
 * selection highlight and every tile. Init then positions all tiles at once, so it must run after
 * the progress maps are filled. The two Move overloads animate a whole column or row to its new
 * slot to mirror shifts made in the progress, and OnUpdate drives the tile animations and the
 * highlight each frame.
 */
using Utils;
using System.Linq;
using System.Collections.Generic;

namespace GameLogic
{
    public class Puzzle6GridManager : PuzzleGridManager<Puzzle6Progress, Puzzle6TileRender>
    {
        /// <summary>
        /// Indexed by right coordinate, so a tile keeps its place in this array however far it
        /// moves on screen; its current screen slot is held in the tile's RealCoord.
        /// </summary>
        public readonly Array2<RightCoord, Puzzle6TileRender> PuzzleTile;
        private readonly PuzzleTileSelection PuzzleTileSelection;
        private readonly Puzzle6Progress Progress;
        private readonly PuzzleTileRender PuzzleBackgroundRender;

        public Puzzle6GridManager(Puzzle6Progress puzzle6Progress, AssetBundleManager assetBundleManager) : base(puzzle6Progress, assetBundleManager)
        {
            Progress = puzzle6Progress;

            PuzzleTile = new Array2<RightCoord, Puzzle6TileRender>(PuzzleProgress.SetInfoRight);
            PuzzleBackgroundRender = CreateBackground(PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Blue, puzzle6Progress.PuzzleStartSettings.LevelIndex);
            PuzzleBackgroundRender.SetColliderEnabled(false);

            PuzzleTileSelection = new PuzzleTileSelection(PuzzleGameObject);
            PuzzleTileSelection.Color = PuzzleTileSelection.GreenColor;

            foreach (var right1 in PuzzleTile.SetInfo.Projector1.SetInfo)
            {
                foreach (var right2 in PuzzleTile.SetInfo.Projector2.SetInfo)
                {
                    var rightCoord = PuzzleProgress.SetInfoRight.GetIndex(right1, right2);
                    var tile = new Puzzle6TileRender(puzzle6Progress.SetInfoReal, PuzzleGameObject, rightCoord,
                        puzzle6Progress.PuzzleStartSettings.LevelIndex, assetBundleManager);

                    PuzzleTile.Set(rightCoord, tile);
                    SetScaleOffset(tile);
                }
            }
        }

        public override void Init()
        {
            foreach (var right1 in PuzzleTile.SetInfo.Projector1.SetInfo)
            {
                // The row lookup sits outside the inner loop because it depends only on right1.
                // Example: if RowArray maps right row 0 to real row 2 and ColumnArray maps right
                // column 1 to real column 0, tile (0,1) is placed at real (2,0).
                var realRow = Progress.RowArray[right1];
                foreach (var right2 in PuzzleTile.SetInfo.Projector2.SetInfo)
                {
                    var realColumn = Progress.ColumnArray[right2];

                    var rightCoord = PuzzleProgress.SetInfoRight.GetIndex(right1, right2);
                    var realCoord = PuzzleProgress.SetInfoReal.GetIndex(realRow, realColumn);
                    // Init sets the position immediately, with no animation, unlike MoveTo.
                    PuzzleTile[rightCoord].Init(realCoord);
                }
            }
        }

        public override void OnUpdate(float elapse)
        {
            foreach (var tile in PuzzleTile)
            {
                tile.OnUpdate(elapse);
            }

            PuzzleTileSelection.OnUpdate(elapse);
        }

        public Puzzle6TileRender GetPuzzleTile(Index2<RightCoord> coord)
        {
            return PuzzleTile[coord];
        }

        public Puzzle6TileRender GetPuzzleTile(Index2<RealCoord> coord)
        {
            // Searches all tiles by their current RealCoord, and First throws
            // InvalidOperationException if no tile sits at coord. MoveTo updates RealCoord when
            // the animation starts, so this finds a tile by its destination slot.
            return PuzzleTile.First(tile => tile.RealCoord.IsEqual(coord));
        }

        public override IEnumerable<Puzzle6TileRender> TraversePuzzleTile()
        {
            return PuzzleTile;
        }

        public void ShowSelection(Puzzle6TileRender puzzleTile, float z)
        {
            PuzzleTileSelection.Show(puzzleTile, z);
        }

        public void HideSelection()
        { 
            PuzzleTileSelection.Hide(); 
        }

        /// <summary>
        /// Animates every tile of one right column to realColumn, each keeping the real row its
        /// right row currently maps to. Call it with the column's new mapping so the screen matches
        /// the progress.
        /// </summary>
        public void Move(Index1<RightColumn> rightColumn, Index1<RealColumn> realColumn)
        {
            foreach (var rightRow in Progress.SetInfoRight.Projector1.SetInfo)
            {
                var realRow = Progress.RowArray[rightRow];
                var rightCoord = Progress.SetInfoRight.GetIndex(rightRow, rightColumn);
                var realCoord = Progress.SetInfoReal.GetIndex(realRow, realColumn);
                PuzzleTile.Get(rightCoord).MoveTo(realCoord);
            }
        }

        /// <summary>
        /// Does the same for rows: each tile of rightRow goes to realRow and stays in the real
        /// column its right column maps to.
        /// </summary>
        public void Move(Index1<RightRow> rightRow, Index1<RealRow> realRow)
        {
            foreach (var rightColumn in Progress.SetInfoRight.Projector2.SetInfo)
            {
                var realColumn = Progress.ColumnArray[rightColumn];
                var rightCoord = Progress.SetInfoRight.GetIndex(rightRow, rightColumn);
                var realCoord = Progress.SetInfoReal.GetIndex(realRow, realColumn);
                PuzzleTile.Get(rightCoord).MoveTo(realCoord);
            }
        }
    }
}
