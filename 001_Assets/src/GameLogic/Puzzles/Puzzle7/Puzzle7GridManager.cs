/*
 * Owns the mirror puzzle's visual tiles: one render per right coordinate, a blue background and a
 * green selection frame. Init places each render at the real cell Progress.Array stores for it.
 * Move and SkipMove, driven by the effect controller, then update the renders after the progress
 * has already changed its array. Per-frame updates go to every render and to the frame.
 */
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle7GridManager : PuzzleGridManager<Puzzle7Progress, Puzzle7TileRender>
    {
        /// <summary>
        /// Keyed by right coordinate; each render also keeps the real cell it currently occupies.
        /// </summary>
        public readonly Array2<RightCoord, Puzzle7TileRender> PuzzleTile;

        private readonly PuzzleTileSelection PuzzleTileSelection;
        private readonly Puzzle7Progress Progress;
        private readonly PuzzleTileRender PuzzleBackgroundRender;

        public Puzzle7GridManager(
            Puzzle7Progress puzzle7Progress,
            AssetBundleManager assetBundleManager) :
            base(puzzle7Progress, assetBundleManager)
        {
            Progress = puzzle7Progress;
            PuzzleTile = new Array2<RightCoord, Puzzle7TileRender>(PuzzleProgress.SetInfoRight);

            PuzzleBackgroundRender = CreateBackground(PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Blue,
                puzzle7Progress.PuzzleStartSettings.LevelIndex);
            // Its collider is switched off so it takes no part in collider hits.
            PuzzleBackgroundRender.SetColliderEnabled(false);

            PuzzleTileSelection = new PuzzleTileSelection(PuzzleGameObject);
            PuzzleTileSelection.Color = GameLogic.PuzzleTileSelection.GreenColor;

            foreach (var index in PuzzleTile.SetInfo)
            {
                var tileRender = new Puzzle7TileRender(puzzle7Progress.SetInfoReal, PuzzleGameObject, index,
                    puzzle7Progress.PuzzleStartSettings.LevelIndex, assetBundleManager);
                PuzzleTile.Set(index, tileRender);
                base.SetScaleOffset(tileRender);
            }
        }

        public override void OnUpdate(float elapse)
        {
            foreach (var render in PuzzleTile)
            {
                render.OnUpdate(elapse);
            }

            PuzzleTileSelection.OnUpdate(elapse);
        }

        public override void Init()
        {
            foreach (var render in PuzzleTile)
            {
                // Needs a filled Progress.Array, which gives each render its starting cell and
                // flip.
                var realCoord = Progress.Array[render.RightCoord];
                render.Init(realCoord);
            }

        }

        public Puzzle7TileRender GetPuzzleTile(Index2<RightCoord> coord)
        {
            return PuzzleTile[coord];
        }

        public Puzzle7TileRender GetPuzzleTile(Index2<RealCoord> coord)
        {
            // Linear search by current cell; First throws InvalidOperationException when no render
            // is at that cell.
            return PuzzleTile.First(tile => tile.RealCoord.IsEqual(coord));
        }

        public override IEnumerable<Puzzle7TileRender> TraversePuzzleTile()
        {
            return PuzzleTile;
        }

        public void ShowSelection(Puzzle7TileRender puzzleTile, float z)
        {
            PuzzleTileSelection.Show(puzzleTile, z);
        }

        public void HideSelection()
        {
            PuzzleTileSelection.Hide();
        }

        public void Move(Index2<RightCoord> rightCoord1, Index2<RightCoord> rightCoord2)
        {
            var tile1 = PuzzleTile.Get(rightCoord1);
            var tile2 = PuzzleTile.Get(rightCoord2);

            // Both cells are read before moving, because MoveTo overwrites RealCoord.
            var realCoord1 = tile1.RealCoord;
            var realCoord2 = tile2.RealCoord;

            // The flag flips the axis sign for one tile. Because the two tiles' shifts point
            // opposite ways, this makes both turn about the same axis and pass on opposite sides
            // of the board plane.
            tile1.MoveTo(realCoord2, true);
            tile2.MoveTo(realCoord1, false);

        }

        public void SkipMove(Index2<RightCoord> rightCoord1, Index2<RealCoord> realCoord)
        {
            var tile1 = PuzzleTile.Get(rightCoord1);
            tile1.MoveToSkip(realCoord);
        }


    }
}
