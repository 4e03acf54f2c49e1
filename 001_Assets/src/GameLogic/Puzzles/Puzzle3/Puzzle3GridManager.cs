/*
 * Holds the visuals of the rotation puzzle. The constructor creates a background plus one
 * Puzzle3TileRender per grid cell, sized from the progress SetInfo. Init copies each cell's
 * direction from Puzzle3Progress.Array into its render, and Rotate forwards effect steps to a
 * single tile. OnUpdate advances every tile and the selection highlight.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle3GridManager : PuzzleGridManager<Puzzle3Progress, Puzzle3TileRender>
    {
        private readonly Array2<RightCoord, Puzzle3TileRender> PuzzleTile;
        private readonly PuzzleTileSelection PuzzleTileSelection;
        private readonly PuzzleTileRender PuzzleBackgroundRender;

        public Puzzle3GridManager(Puzzle3Progress puzzle3Progress, AssetBundleManager assetBundleManager) :base(puzzle3Progress, assetBundleManager)
        {
            PuzzleTile = new Array2<RightCoord, Puzzle3TileRender>(PuzzleProgress.SetInfo);
            PuzzleBackgroundRender = CreateBackground(PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Blue, puzzle3Progress.PuzzleStartSettings.LevelIndex);
            PuzzleBackgroundRender.SetColliderEnabled(false);
            PuzzleTileSelection = new PuzzleTileSelection(PuzzleGameObject);
            // Hover selection on this puzzle is drawn green.
            PuzzleTileSelection.Color = PuzzleTileSelection.GreenColor;
            foreach (var tile in PuzzleTile.TraverseIndex())
            {
                var render = new Puzzle3TileRender(PuzzleGameObject, tile, puzzle3Progress.PuzzleStartSettings.LevelIndex, assetBundleManager);
                PuzzleTile.Set(tile, render);
                // Each render is created at its grid position and then scaled through the base
                // class helper.
                SetScaleOffset(render);
            }
        }

        public override void OnUpdate(float elapse)
        {
            foreach (var tile in PuzzleTile) tile.OnUpdate(elapse);
            PuzzleTileSelection.OnUpdate(elapse);
        }

        public override void Init()
        {
            // Init copies the directions as they stand in the progress. Changes made after that
            // reach the renders only through Rotate.
            foreach (var index in PuzzleTile.TraverseIndex())
            {
                PuzzleTile[index].Init(PuzzleProgress.Array.Get(index));
            }
        }

        public override IEnumerable<Puzzle3TileRender> TraversePuzzleTile()
        {
            return PuzzleTile;
        }

        public void ShowSelection(Puzzle3TileRender puzzleTile, float z)
        {
            PuzzleTileSelection.Show(puzzleTile, z);
        }

        public void HideSelection()
        {
            PuzzleTileSelection.Hide();
        }

        public void Rotate(Index2<RightCoord> coord, int change)
        {
            PuzzleTile.Get(coord).Rotate(change);
        }
    }
}
