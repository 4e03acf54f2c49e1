/*
 * Turns the two shift-puzzle effect kinds into grid animations. Both kinds get a generic render
 * wrapper, while any other process gets null there and an exception in Execute. SkipShift sends
 * every tile to its home cell. A Shift moves each listed tile to its target cell, places the
 * additional tile at the stored drag offset before moving it to its target, and plays the drop
 * sound.
 */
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
            // SkipShiftFxProcess is tested first, so a process that matches both checks is handled
            // as a skip.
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
                var shiftFxProcess = fxProcess as ShiftFxProcess;
                foreach (var kvp in shiftFxProcess.Dictionary)
                {
                    GridManager.Move(kvp.Key, kvp.Value);
                }
                GridManager.AdditionalPuzzleSetPosition(shiftFxProcess.PositionDelta, shiftFxProcess.AdditionalRealCoord, shiftFxProcess.AdditionalRightCoord);
                GridManager.AdditionalPuzzleMoveTo(shiftFxProcess.AdditionalRealCoord);
                SoundManager.Instance.Play(DataBaseLib.SoundType.Puzzle5Drop);
            }
            else
            {
                throw new Exception($"Unknown stateFxProcess {fxProcess.GetType().Name.Envelope()}");
            }
        }
    }
}
