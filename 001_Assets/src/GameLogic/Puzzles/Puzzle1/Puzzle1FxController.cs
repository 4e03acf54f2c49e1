/*
 * Turns swap-puzzle fx processes into visuals. Execute acts at once on select, skip-move, deselect
 * and swap processes: it moves tiles, shows or hides selection markers and plays sounds. Any other
 * process type makes it throw. GetPuzzleFxProcessRender wraps only swap and skip-move processes in
 * a generic render and gives null for the rest.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class Puzzle1FxController : PuzzleFxController<Puzzle1GridManager>
    {
        public Puzzle1FxController(PuzzleGuiPack<Puzzle1GridManager> puzzleGuiPack) : base (puzzleGuiPack)
        {
        }

        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is SwapPuzzleFxProcess)
                return new PuzzleFxProcessRender<Puzzle1GridManager>(this, fxProcess);
            else if (fxProcess is SkipMovePuzzleFxProcess)
                return new PuzzleFxProcessRender<Puzzle1GridManager>(this, fxProcess);
            // Every other process type, including select and deselect, gets null here.
            return null;
        }

        override public void Execute(FxProcess fxProcess)
        {
            if (fxProcess is SelectPuzzleFxProcess)
            {
                var process = fxProcess as SelectPuzzleFxProcess;
                GridManager.ShowSelection2(process.TileCoord, PuzzleHelper.LayerTileSelection);
                // The red marker 2 is placed on the chosen tile, looked up by its right
                // coordinate.
                SoundManager.Instance.Play(SoundType.Puzzle1Select);
            }
            else if (fxProcess is SkipMovePuzzleFxProcess)
            {
                var process = fxProcess as SkipMovePuzzleFxProcess;
                // In a skip, the tile slides from the real cell it currently shows to the real
                // cell carried by the process, which is its home cell.
                var t = GridManager.GetPuzzleTile(process.RightTileCoord);
                t.MoveTo(t.CurrentCoord, process.RealTileCoord, PuzzleHelper.LayerTileMove1);
            }
            else if (fxProcess is DeselectPuzzleFxProcess)
            {
                GridManager.HideSelection2();
            }
            else if (fxProcess is SwapPuzzleFxProcess)
            {
                var process = fxProcess as SwapPuzzleFxProcess;
                {
                    // In a swap, each tile starts at the cell the other tile now holds and moves
                    // to its own new cell. The two tiles get different move depths, LayerTileMove1
                    // and LayerTileMove2, so they cross at separate z values. Example: tiles
                    // showing real (0,0) and (1,2) swap; tile 1 moves from (0,0) to (1,2) and tile
                    // 2 moves from (1,2) to (0,0).
                    var t = GridManager.GetPuzzleTile(process.RightTileCoord1);
                    t.MoveTo(process.RealTileCoord2, process.RealTileCoord1, PuzzleHelper.LayerTileMove1);
                }
                {
                    var t = GridManager.GetPuzzleTile(process.RightTileCoord2);
                    t.MoveTo(process.RealTileCoord1, process.RealTileCoord2, PuzzleHelper.LayerTileMove2);
                }
                // Move has already cleared the selection in the progress, so both markers are
                // hidden here to match.
                GridManager.HideSelection1();
                GridManager.HideSelection2();
                SoundManager.Instance.Play(SoundType.Puzzle1Swap);
            }
            else
                throw new System.Exception(string.Format("Unknown stateFxProcess {0}", fxProcess.GetType().Name.Envelope()));
        }
    }
}
