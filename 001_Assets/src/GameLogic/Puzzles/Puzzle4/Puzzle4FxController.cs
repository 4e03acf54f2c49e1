/*
 * Plays sliding-puzzle effects on the grid. Move and show-hole processes get renders, and Execute
 * either moves one tile render to its new position with a shift sound or reveals the holes.
 */
using System;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle4FxController : PuzzleFxController<Puzzle4GridManager>
    {
        public Puzzle4FxController(PuzzleGuiPack<Puzzle4GridManager> puzzleGuiPack)
            : base(puzzleGuiPack)
        {
        }

        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is FifteenShowHoleFxProcess)
                return new PuzzleFxProcessRender<Puzzle4GridManager>(this, fxProcess);
            if (fxProcess is FifteenMovePuzzleFxProcess)
                return new PuzzleFxProcessRender<Puzzle4GridManager>(this, fxProcess);
            return null;
        }

        public override void Execute(FxProcess fxProcess)
        {
            if (fxProcess is FifteenMovePuzzleFxProcess)
            {
                var move = fxProcess as FifteenMovePuzzleFxProcess;
                // The shift sound plays for every executed move process.
                GridManager.Move(move.TileRightPosition, move.TileRealPosition);
                SoundManager.Instance.Play(SoundType.Puzzle4Shift);
            }
            else if (fxProcess is FifteenShowHoleFxProcess)
            {
                GridManager.ShowHoles();
            }
            else
            {
                // Unknown process types are treated as errors.
                throw new Exception(@"Unknown stateFxProcess " + fxProcess.GetType().Name.Envelope());
            }
        }
    }
}
