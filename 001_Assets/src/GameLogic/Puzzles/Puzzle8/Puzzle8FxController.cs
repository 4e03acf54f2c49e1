/*
 * Applies the swap puzzle's effect processes to the grid. Picking shows the red frame and dropping
 * hides it. A swap moves two tiles across each other, and a skip move slides one tile to its
 * solved cell.
 */
using System;
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class Puzzle8FxController : PuzzleFxController<Puzzle8GridManager>
    {
        public Puzzle8FxController(PuzzleGuiPack<Puzzle8GridManager> puzzleGuiPack) : base(puzzleGuiPack)
        {
        }

        /// <summary>
        /// Only swap and skip moves get a render object; select and deselect return null and take
        /// effect through Execute alone.
        /// </summary>
        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is SwapPuzzleFxProcess)
            {
                return new PuzzleFxProcessRender<Puzzle8GridManager>(this, fxProcess);
            }
            else if (fxProcess is SkipMovePuzzleFxProcess)
            {
                return new PuzzleFxProcessRender<Puzzle8GridManager>(this, fxProcess);
            }
            return null;
        }

        public override void Execute(FxProcess fxProcess)
        {
            if (fxProcess is SelectPuzzleFxProcess)
            {
                var fx = (fxProcess as SelectPuzzleFxProcess);
                GridManager.ShowSelection2(fx.TileCoord, PuzzleHelper.LayerTileSelection);                
                SoundManager.Instance.Play(SoundType.Click2);
            }
            else if (fxProcess is SkipMovePuzzleFxProcess)
            {
                var fx = (fxProcess as SkipMovePuzzleFxProcess);
                var tile = GridManager.GetPuzzleTile(fx.RightTileCoord);
                // MoveTo takes the start cell first and the destination second; here the tile
                // starts from its CurrentCoord.
                tile.MoveTo(tile.CurrentCoord, fx.RealTileCoord, PuzzleHelper.LayerTileMove1);
            }
            else if (fxProcess is DeselectPuzzleFxProcess)
            {
                GridManager.HideSelection2();                
            }
            else if (fxProcess is SwapPuzzleFxProcess)
            {
                var fx = (fxProcess as SwapPuzzleFxProcess);
                var tile1 = GridManager.GetPuzzleTile(fx.RightTileCoord1);
                // By that order, tile1 moves from RealTileCoord2 to RealTileCoord1 and tile2 the
                // other way. They use different layers, so the crossing tiles are drawn at
                // different depths.
                tile1.MoveTo(fx.RealTileCoord2, fx.RealTileCoord1, PuzzleHelper.LayerTileMove1);
                
                var tile2 = GridManager.GetPuzzleTile(fx.RightTileCoord2);
                tile2.MoveTo(fx.RealTileCoord1, fx.RealTileCoord2, PuzzleHelper.LayerTileMove2);

                // Both frames are cleared once a swap is issued, which ends the pick.
                GridManager.HideSelection1();
                GridManager.HideSelection2();
                
                SoundManager.Instance.Play(SoundType.Click3);
            }
            else 
            {
                throw new System.Exception(string.Format("Unknown stateFxProcess {0}", fxProcess.GetType().Name.Envelope()));
            }
        }
    }
}
