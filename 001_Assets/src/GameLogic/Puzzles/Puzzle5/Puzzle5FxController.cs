using System;
using System.Collections.Generic;
using Utils;

namespace GameLogic
{
    public class Puzzle5FxController : PuzzleFxController<Puzzle5GridManager>
    {
        public Puzzle5FxController(PuzzleGuiPack<Puzzle5GridManager> puzzleGuiPack) : base(puzzleGuiPack)
        {
        }

        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is SkipShiftFxProcess)
            {
                return new PuzzleFxProcessRender<Puzzle5GridManager>(this, fxProcess);
            }
            if (fxProcess is ShiftFxProcess)
            {
                return new PuzzleFxProcessRender<Puzzle5GridManager>(this, fxProcess);
            }
            return null;
        }

        public override void Execute(FxProcess fxProcess)
        {
            if (fxProcess is SkipShiftFxProcess)
            {
                foreach (var puzzleTile in GridManager.TraversePuzzleTile())
                {
                    puzzleTile.MoveTo(puzzleTile.RightCoord.ToOtherIndex<RealCoord>());
                }
            }
            else if (fxProcess is ShiftFxProcess)
            {
                var fx1 = fxProcess as ShiftFxProcess;
                foreach (var kvp in fx1.Dictionary)
                {
                    GridManager.Move(kvp.Key, kvp.Value);
                }
                GridManager.AdditionalPuzzleSetPosition(fx1.PositionDelta, fx1.AdditionalRealCoord, fx1.AdditionalRightCoord);
                GridManager.AdditionalPuzzleMoveTo(fx1.AdditionalRealCoord);
                SoundManager.Instance.Play(DataBaseLib.SoundType.Puzzle5Drop);
            }
            else
            {
                throw new Exception($"Unknown stateFxProcess {fxProcess.GetType().Name.Envelope()}");
            }
        }
    }
}
