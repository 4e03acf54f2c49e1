/*
 * Turns Puzzle10 FX processes into tile animations and sounds. GetPuzzleFxProcessRender wraps each
 * of the four process kinds it handles in a generic render bound to this controller. Execute
 * applies each kind to the grid: a move looks a tile up by its home (right) cell and animates it
 * to the board (real) cell the process carries, and the hole process reveals all tiles. Any other
 * type throws.
 */
using System;
using Utils;
using DataBaseLib;

namespace GameLogic
{
  public class Puzzle10FxController : PuzzleFxController<Puzzle10GridManager>
  {
    public Puzzle10FxController(PuzzleGuiPack<Puzzle10GridManager> puzzleGuiPack) : base(puzzleGuiPack)
    {

    }

    /// <summary>
    /// Returns null for any other process type, so no render is produced for it.
    /// </summary>
    public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
    {
      if (fxProcess is Puzzle10MovePuzzleFxProcess)
      {
        return new PuzzleFxProcessRender<Puzzle10GridManager>(this, fxProcess);
      }
      else if (fxProcess is Puzzle10DropPuzzleFxProcess)
      {
        return new PuzzleFxProcessRender<Puzzle10GridManager>(this, fxProcess);
      }
      else if (fxProcess is Puzzle10ShowHoleFxProcess)
      {
        return new PuzzleFxProcessRender<Puzzle10GridManager>(this, fxProcess);
      }
      else if (fxProcess is SkipMovePuzzleFxProcess)
      {
        return new PuzzleFxProcessRender<Puzzle10GridManager>(this, fxProcess);
      }
      else
        return null;
    }

    public override void Execute(FxProcess fxProcess)
    {
      if (fxProcess is Puzzle10MovePuzzleFxProcess)
      {
        var stateFxProcess = fxProcess as Puzzle10MovePuzzleFxProcess;
        var tile = this.GridManager.GetPuzzleTile(stateFxProcess.RightCoord);
        // MoveTo sets the tile's RealCoord at once and eases it with no extra vector, so later
        // lookups by real coordinate already see the new cell.
        tile.MoveTo(stateFxProcess.RealCoord);
        SoundManager.Instance.Play(SoundType.MovableThing);
      }
      else if (fxProcess is Puzzle10ShowHoleFxProcess)
      {
        this.GridManager.ShowHole();
      }
      else if (fxProcess is SkipMovePuzzleFxProcess)
      {
        var stateFxProcess = fxProcess as SkipMovePuzzleFxProcess;
        var tile = this.GridManager.GetPuzzleTile(stateFxProcess.RightTileCoord);
        // Unlike the move branch, no sound is played here, so a skip that moves many tiles stays
        // silent.
        tile.MoveTo(stateFxProcess.RealTileCoord);
      }
      else if (fxProcess is Puzzle10DropPuzzleFxProcess)
      {
        var stateFxProcess = fxProcess as Puzzle10DropPuzzleFxProcess;
        var tile = this.GridManager.GetPuzzleTile(stateFxProcess.RightCoord);
        // MoveImpTo differs from MoveTo by passing an extra (0,1,0) vector and Helper.Trivial
        // instead of Helper.Square as the easing.
        tile.MoveImpTo(stateFxProcess.RealCoord);
        SoundManager.Instance.Play(SoundType.MovableThing);
      }
      else
      {
        throw new Exception(string.Format("Unknown stateFxProcess {0}", fxProcess.GetType().Name.Envelope()));
      }
    }
  }
}
