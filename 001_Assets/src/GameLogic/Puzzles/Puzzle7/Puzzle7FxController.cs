/*
 * Turns the mirror puzzle's effect processes into grid animations, each with a click sound. A
 * mirror move flips two tiles across each other, and a skip move sends one tile to its solved
 * cell.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class Puzzle7FxController : PuzzleFxController<Puzzle7GridManager>
    {
        public Puzzle7FxController(PuzzleGuiPack<Puzzle7GridManager> puzzleGuiPack) : base(puzzleGuiPack)
        {
        }

        /// <summary>
        /// Only the two move kinds get a render object; every other process type returns null.
        /// </summary>
        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is MirrorMovePuzzleFxProcess)
            {
                return new PuzzleFxProcessRender<Puzzle7GridManager>(this, fxProcess);
            }
            if (fxProcess is SkipMovePuzzleFxProcess)
            {
                return new PuzzleFxProcessRender<Puzzle7GridManager>(this, fxProcess);
            }
            return null;
        }

        public override void Execute(FxProcess fxProcess)
        {
            if (fxProcess is MirrorMovePuzzleFxProcess)
            {
                var fx = (fxProcess as MirrorMovePuzzleFxProcess);
                GridManager.Move(fx.TileRightCoord1, fx.TileRightCoord2);
                SoundManager.Instance.Play(SoundType.Click1);
            }
            else if (fxProcess is SkipMovePuzzleFxProcess)
            {
                var fx = (fxProcess as SkipMovePuzzleFxProcess);
                GridManager.SkipMove(fx.RightTileCoord, fx.RealTileCoord);
                SoundManager.Instance.Play(SoundType.Click1);
            }
            else 
            {
                // Any process type not handled above throws, naming the type.
                throw new System.Exception(string.Format("Unknown stateFxProcess {0}", fxProcess.GetType().Name.Envelope()));
            }
        }
    }
}
