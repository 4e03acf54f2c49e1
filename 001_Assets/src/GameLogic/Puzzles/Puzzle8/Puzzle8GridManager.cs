/*
 * Owns the swap puzzle's visual tiles: one render per right coordinate, a blue background with its
 * collider off, a green hover frame and a red frame for the picked tile. Init places each render
 * at the cell the progress array stores for its right coordinate, so it must run after the
 * progress is filled. Per-frame updates go to every render and to both frames.
 */
using System;
using System.Collections.Generic;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle8GridManager : PuzzleGridManager<Puzzle8Progress, Puzzle8TileRender>
    {
        private readonly Array2<RightCoord, Puzzle8TileRender> PuzzleTile;

        private readonly PuzzleTileSelection PuzzleTileSelection1;
        private readonly PuzzleTileSelection PuzzleTileSelection2;
        
        private readonly PuzzleTileRender PuzzleBackgroundRender;       

        public Puzzle8GridManager(
            Puzzle8Progress puzzle8Progress,
            AssetBundleManager assetBundleManager) :
            base(puzzle8Progress, assetBundleManager)
        {
            // Tiles are keyed by right coordinate, and each render is built with its own
            // coordinate, which GetPuzzleTile matches against.
            PuzzleTile = new Array2<RightCoord, Puzzle8TileRender>(PuzzleProgress.SetInfo);

            PuzzleBackgroundRender = CreateBackground(PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Blue,
                puzzle8Progress.PuzzleStartSettings.LevelIndex);
            PuzzleBackgroundRender.SetColliderEnabled(false);


            PuzzleTileSelection1 = new PuzzleTileSelection(PuzzleGameObject);
            PuzzleTileSelection2 = new PuzzleTileSelection(PuzzleGameObject);
            
            PuzzleTileSelection1.Color = PuzzleTileSelection.GreenColor;
            PuzzleTileSelection2.Color = PuzzleTileSelection.RedColor;


            foreach (var coord in PuzzleTile.TraverseIndex())
            {
                var tileRender = new Puzzle8TileRender(PuzzleGameObject, coord, 
                    puzzle8Progress.PuzzleStartSettings.LevelIndex, assetBundleManager);
                PuzzleTile.Set(coord, tileRender);

                base.SetScaleOffset(tileRender);
            }
        }

        public override void OnUpdate(float elapse)
        {
            foreach (var render in PuzzleTile)
            {
                render.OnUpdate(elapse);
            }

            PuzzleTileSelection1.OnUpdate(elapse);
            PuzzleTileSelection2.OnUpdate(elapse);
        }

        public override void Init()
        {

            foreach (var index in PuzzleTile.TraverseIndex())
            {
                PuzzleTile[index].Init(PuzzleProgress.Array.Get(index));
            }
            
        }

        public Puzzle8TileRender GetPuzzleTile(Index2<RightCoord> tileCoord)
        {
            // Linear search on each render's RightCoord; a coordinate with no render throws
            // ImpossibleHappenException.
            foreach (var tile in PuzzleTile)
            {
                if (tile.RightCoord.IsEqual(tileCoord))
                {
                    return tile;
                }
            }
            throw new ImpossibleHappenException();
        }
        
        public void ShowSelection1(Puzzle8TileRender puzzleTile, float z)
        {
            PuzzleTileSelection1.Show(puzzleTile, z);
        }

        public void HideSelection1()
        {
            PuzzleTileSelection1.Hide();
        }
        
        /// <summary>
        /// Unlike ShowSelection1, this takes a coordinate and resolves the render itself, since the
        /// select effect carries only a coordinate.
        /// </summary>
        public void ShowSelection2(Index2<RightCoord> tileCoord, float z)
        {
            var render = GetPuzzleTile(tileCoord);
            PuzzleTileSelection2.Show(render, z);
        }

        public void HideSelection2()
        {
            PuzzleTileSelection2.Hide();
        }

        public override IEnumerable<Puzzle8TileRender> TraversePuzzleTile()
        {
            return PuzzleTile;
        }
    }
}
