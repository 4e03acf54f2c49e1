/*
 * Builds and drives the visuals for a sliding-tile puzzle whose state lives in Puzzle4Progress.
 * The constructor creates one render tile per home cell (RightCoord) and one static collider per
 * board cell (RealCoord), both with the same counts and start indexes. Tile colliders are switched
 * off, so picking goes through the collider grid that TraversePuzzleTile returns. Init must run
 * after construction, because it reads the progress array to place each tile at its current cell
 * and to mark holes. OnUpdate advances every tile's animation and the selection highlight each
 * frame, while Move and ShowHoles only start animations that OnUpdate then plays out.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle4GridManager : PuzzleGridManager<Puzzle4Progress, Puzzle4TileColliderRender>
    {
        /// <summary>
        /// Indexed by each tile's home cell; each value is a render object that moves between board
        /// cells.
        /// </summary>
        public readonly Array2<RightCoord, Puzzle4TileRender> PuzzleTile;
        private readonly Array2<RealCoord, Puzzle4TileColliderRender> PuzzleTileCollider;
        private readonly PuzzleTileSelection PuzzleTileSelection;
        private readonly PuzzleTileRender PuzzleBackgroundRender;

        public Puzzle4GridManager(Puzzle4Progress puzzle4Progress, AssetBundleManager assetBundleManager) : base(puzzle4Progress, assetBundleManager)
        {
            // The collider grid copies the tile grid's counts and start indexes, but uses board
            // coordinates.
            var setInfoReal = new RealCoord(PuzzleProgress.SetInfoRight.Count1, PuzzleProgress.SetInfoRight.Count2,
                PuzzleProgress.SetInfoRight.StartIndex1, PuzzleProgress.SetInfoRight.StartIndex2);
            PuzzleTile = new Array2<RightCoord, Puzzle4TileRender>(PuzzleProgress.SetInfoRight);
            PuzzleTileCollider = new Array2<RealCoord, Puzzle4TileColliderRender>(setInfoReal);
            var tileSelection = new PuzzleTileSelection(PuzzleGameObject);
            tileSelection.Color = GameLogic.PuzzleTileSelection.GreenColor;
            PuzzleTileSelection = tileSelection;

            // The background is built over the tile grid's extent and has its collider switched
            // off.
            PuzzleBackgroundRender = CreateBackground<RightCoord>(PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Blue, puzzle4Progress.PuzzleStartSettings.LevelIndex);
            PuzzleBackgroundRender.SetColliderEnabled(false);

            foreach (var realCoord in PuzzleTileCollider.TraverseIndex())
            {
                var tileCollider = new Puzzle4TileColliderRender(realCoord, PuzzleGameObject);
                PuzzleTileCollider.Set(realCoord, tileCollider);
            }

            foreach (var rightCoord in PuzzleTile.TraverseIndex())
            {
                var puzzleTile = new Puzzle4TileRender(PuzzleGameObject, rightCoord,
                    puzzle4Progress.PuzzleStartSettings.LevelIndex, assetBundleManager);
                puzzleTile.SetColliderEnabled(false);
                PuzzleTile.Set(rightCoord, puzzleTile);
                SetScaleOffset(puzzleTile);
            }
        }

        public override void Init()
        {
            foreach (var rightCoord in PuzzleTile.TraverseIndex())
            {
                var realCoord = PuzzleProgress.Array[rightCoord];
                // Hole state is looked up by the tile's current board cell, not by its home cell.
                PuzzleTile[rightCoord].Init(realCoord, PuzzleProgress.IsHole(realCoord));
                PuzzleTile[rightCoord].SetColliderEnabled(false);
            }
        }

        public override void OnUpdate(float elapse)
        {
            foreach (var puzzleTile in PuzzleTile)
            {
                puzzleTile.OnUpdate(elapse);
            }
            PuzzleTileSelection.OnUpdate(elapse);
        }

        public override IEnumerable<Puzzle4TileColliderRender> TraversePuzzleTile()
        {
            return PuzzleTileCollider;
        }

        public void ShowSelection(Puzzle4TileRender puzzleTile, float z)
        {
            PuzzleTileSelection.Show(puzzleTile, z);
        }

        public void HideSelection()
        {
            PuzzleTileSelection.Hide();
        }

        public void ShowHoles()
        {
            foreach (var puzzleTile in PuzzleTile)
            {
                puzzleTile.Show();
            }
        }

        /// <summary>
        /// Looks the tile up by its home cell and starts its animation toward the given board cell;
        /// the progress array is not changed here.
        /// </summary>
        public void Move(Index2<RightCoord> rightPosition, Index2<RealCoord> realPosition)
        {
            PuzzleTile.Get(rightPosition).MoveTo(realPosition);
        }
    }
}
