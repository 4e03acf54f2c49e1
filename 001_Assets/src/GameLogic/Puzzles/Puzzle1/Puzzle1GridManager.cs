/*
 * Owns the visuals of the swap-puzzle grid. It builds one Puzzle1TileRender per cell of the
 * progress grid, a background whose collider is off, and two selection markers. Each tile render
 * is keyed by its fixed right coordinate. Init places every tile at the real cell that the
 * progress currently maps it to. OnUpdate advances all tiles and both markers and must run every
 * frame for moves and markers to animate.
 */
using System.Collections.Generic;
using Utils;
using DataBaseLib;

namespace GameLogic
{
    public class Puzzle1GridManager : PuzzleGridManager<Puzzle1Progress, Puzzle1TileRender>
    {
        readonly Array2<RightCoord, Puzzle1TileRender> PuzzleTile;
        readonly PuzzleTileSelection PuzzleTileSelection1;
        readonly PuzzleTileSelection PuzzleTileSelection2;
        readonly PuzzleTileRender PuzzleBackgroundRender;

        public Puzzle1GridManager(Puzzle1Progress puzzle1Progress, AssetBundleManager assetBundleManager) : base(puzzle1Progress, assetBundleManager)
        {
            PuzzleTile = new Array2<RightCoord, Puzzle1TileRender>(PuzzleProgress.SetInfo);
            PuzzleBackgroundRender = CreateBackground(PuzzleTile.SetInfo, PuzzleTileRender.MaterialType.Blue, puzzle1Progress.PuzzleStartSettings.LevelIndex);
            PuzzleBackgroundRender.SetColliderEnabled(false);
            PuzzleTileSelection1 = new PuzzleTileSelection(PuzzleGameObject);
            PuzzleTileSelection2 = new PuzzleTileSelection(PuzzleGameObject);
            // The controller uses green marker 1 for the tile under the mouse and the fx
            // controller uses red marker 2 for the picked tile.
            PuzzleTileSelection1.Color = PuzzleTileSelection.GreenColor;
            PuzzleTileSelection2.Color = PuzzleTileSelection.RedColor;
            foreach (Index2<RightCoord> i in PuzzleTile.TraverseIndex())
            {
                // The index i is the tile's right coordinate and never changes for that render.
                // Where the tile is drawn comes later from Init and MoveTo.
                var t = new Puzzle1TileRender(PuzzleGameObject, i, puzzle1Progress.PuzzleStartSettings.LevelIndex, assetBundleManager);
                PuzzleTile.Set(i, t);
                SetScaleOffset(t);
            }
        }

        public override void OnUpdate(float elapse)
        {
            foreach (var pt in PuzzleTile)
                pt.OnUpdate(elapse);
            PuzzleTileSelection1.OnUpdate(elapse);
            PuzzleTileSelection2.OnUpdate(elapse);
        }

        override public void Init()
        {
            foreach (Index2<RightCoord> coord in PuzzleTile.TraverseIndex())
            {
                // Progress.Array gives the real cell each tile currently occupies, so after
                // shuffling a tile can start away from its home cell.
                PuzzleTile[coord].Init(PuzzleProgress.Array.Get(coord));
            }
        }

        public Puzzle1TileRender GetPuzzleTile(Index2<RightCoord> tileCoord)
        {
            // The search is linear over all tiles and compares right coordinates. A coordinate
            // matching no tile throws ImpossibleHappenException, so callers must pass coordinates
            // inside the grid.
            foreach(var t in PuzzleTile)
            {
                if (CompareHelper.IsEqual(t.RightCoord, tileCoord))
                    return t;
            }
            throw new ImpossibleHappenException();
        }

        public void ShowSelection1(Puzzle1TileRender puzzle1TileRender, float z)
        {
            PuzzleTileSelection1.Show(puzzle1TileRender, z);
        }

        public void HideSelection1()
        {
            PuzzleTileSelection1.Hide();
        }

        public void ShowSelection2(Index2<RightCoord> tileCoord,float z)
        {
            // Unlike ShowSelection1, this takes a coordinate and resolves it to a tile first.
            var pt = GetPuzzleTile(tileCoord);
            PuzzleTileSelection2.Show(pt, z);
        }

        public void HideSelection2()
        {
            PuzzleTileSelection2.Hide();
        }

        public override IEnumerable<Puzzle1TileRender> TraversePuzzleTile()
        {
            return PuzzleTile;
        }
    }
}
