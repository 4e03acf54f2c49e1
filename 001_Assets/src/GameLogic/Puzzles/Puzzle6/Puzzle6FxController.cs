/*
 * Plays Puzzle6 fx processes on the grid. A skip animates every tile to its solved cell, and a
 * column or row move hands each listed pair to the grid manager; each case then plays the same
 * board-rearranged sound. GetPuzzleFxProcessRender wraps the three known process types in the same
 * generic render and returns null for any other type, while Execute throws on an unknown type.
 */
using System;
using Utils;

namespace GameLogic
{
    public class Puzzle6FxController : PuzzleFxController<Puzzle6GridManager>
    {
        public Puzzle6FxController(PuzzleGuiPack<Puzzle6GridManager> puzzleGuiPack) : base(puzzleGuiPack)
        {
        }

        public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is SkipShiftFxProcess)
            {
                return new PuzzleFxProcessRender<Puzzle6GridManager>(this, fxProcess);
            }
            else if (fxProcess is Puzzle6MoveColumnFxProcess)
            {
                return new PuzzleFxProcessRender<Puzzle6GridManager>(this, fxProcess);
            }
            else if (fxProcess is Puzzle6MoveRowFxProcess)
            {
                return new PuzzleFxProcessRender<Puzzle6GridManager>(this, fxProcess);
            }

            return null;
        }

        public override void Execute(FxProcess fxProcess)
        {
            if (fxProcess is SkipShiftFxProcess)
            {
                foreach (var puzzleTileRender in GridManager.TraversePuzzleTile())
                {
                    // A tile's solved cell is the real coordinate with the same indices as its
                    // right coordinate.
                    puzzleTileRender.MoveTo(puzzleTileRender.RightCoord.ToOtherIndex<RealCoord>());
                }

                SoundManager.Instance.Play(DataBaseLib.SoundType.PuzzleBoardRearrangedWithColls);
            }
            else if (fxProcess is Puzzle6MoveColumnFxProcess)
            {
                var move = fxProcess as Puzzle6MoveColumnFxProcess;

                foreach (var pair in move.List)
                {
                    GridManager.Move(pair.Key, pair.Value);
                }

                SoundManager.Instance.Play(DataBaseLib.SoundType.PuzzleBoardRearrangedWithColls);
            }
            else if (fxProcess is Puzzle6MoveRowFxProcess)
            {
                var move = fxProcess as Puzzle6MoveRowFxProcess;

                foreach (var pair in move.List)
                {
                    GridManager.Move(pair.Key, pair.Value);
                }

                SoundManager.Instance.Play(DataBaseLib.SoundType.PuzzleBoardRearrangedWithColls);
            }
            else
            {
                throw new Exception($"Unknown stateFxProcess {fxProcess.GetType().Name.Envelope()}");
            }
        }
    }
}
