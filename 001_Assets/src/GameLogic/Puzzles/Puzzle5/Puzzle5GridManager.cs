/*
 * Draws the Puzzle5 shift board: one render tile per correct (right) coordinate, a background, a
 * green hover highlight, and one extra tile that shows the copy of a tile wrapping across an edge
 * during a drag. The progress object owns the layout. Init reads its right-to-real mapping to
 * place each tile, so it has to run after construction. Move and the AdditionalPuzzle methods
 * later push single changes to the board. OnUpdate advances the extra tile, every grid tile and
 * the highlight each frame.
 */
using System;
using System.Collections.Generic;
using DataBaseLib;
using Utils;
using UnityEngine;

namespace GameLogic
{
    /////////////////////////////////////////////
    // Render
    /////////////////////////////////////////////
    public class Puzzle5GridManager : PuzzleGridManager<Puzzle5Progress, Puzzle5TileRender>
    {
        /// <summary>
        /// Indexed by right coordinate, which fixes each tile's texture slice; the cell a tile
        /// currently stands on is its real coordinate, which the tile holds itself.
        /// </summary>
        public readonly Array2<RightCoord, Puzzle5TileRender> PuzzleTile;
        public readonly Puzzle5TileRender AdditionalPuzzleTile;
        private readonly PuzzleTileSelection PuzzleTileSelection;
        private readonly PuzzleTileRender PuzzleBackgroundRender;

        public Puzzle5GridManager(Puzzle5Progress puzzle5Progress, AssetBundleManager assetBundleManager)
            : base(puzzle5Progress, assetBundleManager)
        {
            PuzzleTile = new Array2<RightCoord, Puzzle5TileRender>(PuzzleProgress.SetInfoRight);
            PuzzleBackgroundRender = CreateBackground(PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Blue, puzzle5Progress.PuzzleStartSettings.LevelIndex);
            PuzzleBackgroundRender.SetColliderEnabled(false);

            PuzzleTileSelection = new PuzzleTileSelection(PuzzleGameObject);
            PuzzleTileSelection.Color = GameLogic.PuzzleTileSelection.GreenColor;

            foreach (var index in PuzzleTile.TraverseIndex())
            {
                var newPuzzleTile = new Puzzle5TileRender(puzzle5Progress.SetInfoReal, PuzzleGameObject, index, puzzle5Progress.PuzzleStartSettings.LevelIndex, assetBundleManager);
                PuzzleTile.Set(index, newPuzzleTile);
                SetScaleOffset(newPuzzleTile);
            }

            // The extra tile starts hidden at right (0, 0). AdditionalPuzzleSetPosition later
            // gives it the wrapping tile's texture and makes it visible again.
            AdditionalPuzzleTile = new Puzzle5TileRender(puzzle5Progress.SetInfoReal, PuzzleGameObject, new Index2<RightCoord>(0, 0),
                puzzle5Progress.PuzzleStartSettings.LevelIndex, assetBundleManager);
            AdditionalPuzzleTile.Hide();
        }

        public override void Init()
        {
            foreach (var index in PuzzleTile.TraverseIndex())
            {
                // Snaps each tile, without animation, to the real cell the progress currently
                // assigns it.
                PuzzleTile[index].Init(PuzzleProgress.Array.Get(index));
            }
        }

        public override void OnUpdate(float elapse)
        {
            AdditionalPuzzleTile.OnUpdate(elapse);

            foreach (var puzzleTile in PuzzleTile)
            {
                puzzleTile.OnUpdate(elapse);
            }

            PuzzleTileSelection.OnUpdate(elapse);
        }

        public Puzzle5TileRender GetPuzzleTile(Index2<RightCoord> coord)
        {
            return PuzzleTile[coord];
        }

        public override IEnumerable<Puzzle5TileRender> TraversePuzzleTile()
        {
            return PuzzleTile;
        }

        public void ShowSelection(Puzzle5TileRender puzzleTile, float z)
        {
            PuzzleTileSelection.Show(puzzleTile, z);
        }

        public void HideSelection()
        {
            PuzzleTileSelection.Hide();
        }

        /// <summary>
        /// Animates the tile with this right coordinate to a new real cell; the tile records that
        /// cell as its RealCoord at once.
        /// </summary>
        public void Move(Index2<RightCoord> rightCoord, Index2<RealCoord> realCoord)
        {
            PuzzleTile.Get(rightCoord).MoveTo(realCoord);
        }

        public void AdditionalPuzzleSetPosition(Vector3 positionDelta, Index2<RealCoord> realCoord, Index2<RightCoord> rightCoord)
        {
            // The texture slice is set before positioning. SetPosition places the copy at the real
            // cell plus the drag offset without animating it, and marks it visible.
            AdditionalPuzzleTile.SetRightCoord(rightCoord);
            AdditionalPuzzleTile.SetPosition(realCoord, positionDelta);
        }

        public void AdditionalPuzzleMoveTo(Index2<RealCoord> realCoord)
        {
            AdditionalPuzzleTile.MoveTo(realCoord);
        }
    }
}
