/*
 * Builds and updates the renders for the diagonal-swap puzzle: one tile render per home
 * coordinate, a background and a green selection marker. The constructor creates the tiles, but
 * only Init places them, reading where Progress.Array says each tile currently is. OnUpdate
 * advances every tile and the marker each frame. Tiles can be looked up by home coordinate
 * directly, or by current position through a linear search.
 */
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle9GridManager : PuzzleGridManager<Puzzle9Progress, Puzzle9TileRender>
    {
        /// <summary>
        /// Indexed by home coordinate; a tile's slot here never changes, only its RealCoord does.
        /// </summary>
        public readonly Array2<RightCoord, Puzzle9TileRender> PuzzleTile;
        private readonly PuzzleTileSelection PuzzleTileSelection;
        private readonly Puzzle9Progress Progress;
        private readonly PuzzleTileRender PuzzleBackgroundRender;

        public Puzzle9GridManager(Puzzle9Progress puzzle9Progress, AssetBundleManager assetBundleManager)
            : base(puzzle9Progress, assetBundleManager)
        {
            Progress = puzzle9Progress;
            PuzzleTile = new Array2<RightCoord, Puzzle9TileRender>(PuzzleProgress.SetInfoRight);
            PuzzleBackgroundRender = CreateBackground(PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Blue,
                puzzle9Progress.PuzzleStartSettings.LevelIndex);
            PuzzleBackgroundRender.SetColliderEnabled(false);

            PuzzleTileSelection = new PuzzleTileSelection(PuzzleGameObject);
            PuzzleTileSelection.Color = GameLogic.PuzzleTileSelection.GreenColor;
            foreach (var rightCoord in PuzzleTile.SetInfo)
            {
                var tile = new Puzzle9TileRender(PuzzleGameObject, rightCoord,
                    puzzle9Progress.PuzzleStartSettings.LevelIndex, assetBundleManager);
                PuzzleTile.Set(rightCoord, tile);
            }
        }

        public override void OnUpdate(float elapse)
        {
            foreach (var puzzle9TileRender in PuzzleTile)
            {
                puzzle9TileRender.OnUpdate(elapse);
            }

            PuzzleTileSelection.OnUpdate(elapse);
        }

        public override void Init()
        {
            foreach (var rightTileCoord in PuzzleTile.SetInfo)
            {
                var realTileCoord = PuzzleProgress.Array[rightTileCoord];
                // Passes the board size together with the tile's current position, which becomes
                // its starting place with no animation.
                PuzzleTile[rightTileCoord].Init(PuzzleProgress.SetInfoReal, realTileCoord);
                SetScaleOffset(PuzzleTile[rightTileCoord]);
            }
        }

        public Puzzle9TileRender GetPuzzleTile(Index2<RightCoord> coord)
        {
            return PuzzleTile[coord];
        }

        public Puzzle9TileRender GetPuzzleTile(Index2<RealCoord> coord)
        {
            // Scans all tiles for the one whose RealCoord matches; First throws if none does, for
            // example before Init has set any positions.
            return PuzzleTile.First(tile => tile.RealCoord.IsEqual(coord));
        }

        public override IEnumerable<Puzzle9TileRender> TraversePuzzleTile()
        {
            return PuzzleTile;
        }


        public void ShowSelection(Puzzle9TileRender puzzleTile, float z)
        {
            PuzzleTileSelection.Show(puzzleTile, z);
        }

        public void HideSelection()
        {
            PuzzleTileSelection.Hide();
        }
    }
}
