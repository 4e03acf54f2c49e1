/*
 * Plays the diagonal-swap puzzle's effects on the grid's tile renders. Swap and skip effects get
 * the shared puzzle render wrapper. Any other effect gets null from GetPuzzleFxProcessRender and
 * makes Execute throw.
 */
using System;
using Utils;

namespace GameLogic
{
    public class Puzzle9FxController : PuzzleFxController<Puzzle9GridManager>
    {
        public Puzzle9FxController(PuzzleGuiPack<Puzzle9GridManager> puzzleGuiPack) : base(puzzleGuiPack)
        {
        }

        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is SwapPuzzleFxProcess)
            {
                return new PuzzleFxProcessRender<Puzzle9GridManager>(this, fxProcess);
            }
            else if (fxProcess is SkipMovePuzzleFxProcess)
            {
                return new PuzzleFxProcessRender<Puzzle9GridManager>(this, fxProcess);
            }

            return null;
        }

        public override void Execute(FxProcess fxProcess)
        {
            if (fxProcess is SwapPuzzleFxProcess)
            {
                var swap = fxProcess as SwapPuzzleFxProcess;
                var puzzleTile1 = GridManager.GetPuzzleTile(swap.RightTileCoord1);
                // Both tiles start moving at once. The first is passed true, which offsets it
                // further along z than the second, so the two crossing tiles sit at different
                // depths.
                puzzleTile1.MoveTo(swap.RealTileCoord1, true);
                var puzzleTile = GridManager.GetPuzzleTile(swap.RightTileCoord2);
                puzzleTile.MoveTo(swap.RealTileCoord2, false);
                SoundManager.Instance.Play(DataBaseLib.SoundType.PuzzleMoveSimple);
            }
            else if (fxProcess is SkipMovePuzzleFxProcess)
            {
                var skipMove = fxProcess as SkipMovePuzzleFxProcess;
                // Skip effects move a single tile home and play no sound.
                var puzzleTile = GridManager.GetPuzzleTile(skipMove.RightTileCoord);
                puzzleTile.MoveTo(skipMove.RealTileCoord, true);
            }
            else
            {
                throw new Exception($"Unknown stateFxProcess {fxProcess.GetType().Name.Envelope()}");
            }
        }
    }
}
