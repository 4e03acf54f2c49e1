/*
 * Plays rotation-puzzle effects on the grid. Only RotatePuzzleFxProcess gets a render here, and
 * Execute turns the matching tile render by the process's step count.
 */
using System;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle3FxController : PuzzleFxController<Puzzle3GridManager>
    {
        public Puzzle3FxController(PuzzleGuiPack<Puzzle3GridManager> puzzleGuiPack)
            : base(puzzleGuiPack)
        {
        }

        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is RotatePuzzleFxProcess)
                return new PuzzleFxProcessRender<Puzzle3GridManager>(this, fxProcess);
            return null;
        }

        public override void Execute(FxProcess fxProcess)
        {
            if (fxProcess is RotatePuzzleFxProcess)
            {
                var rotate = fxProcess as RotatePuzzleFxProcess;
                GridManager.Rotate(rotate.TileCoord, rotate.DirectionChange);
                // Sound plays only when NeedSound is set, so a process built without it turns the
                // tile silently.
                if (rotate.NeedSound) SoundManager.Instance.Play(SoundType.Puzzle3Rotate);
            }
            else
            {
                // Any other process type is treated as an error here.
                throw new Exception(@"Unknown stateFxProcess " + fxProcess.GetType().Name.Envelope());
            }
        }
    }
}
