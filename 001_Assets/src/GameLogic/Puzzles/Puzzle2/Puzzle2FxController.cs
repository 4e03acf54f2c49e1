/*
 * Maps Puzzle2 FX processes to their effects. Hide processes get a generic render and are applied
 * in Execute. Open and close processes get dedicated one-shot renders that call back into OpenTile
 * and CloseTile, and anything else goes to the base class.
 */
using System;
using DataBaseLib;
using Utils;

namespace GameLogic
{
  public class Puzzle2FxController : PuzzleFxController<Puzzle2GridManager>
  {
    public Puzzle2FxController(PuzzleGuiPack<Puzzle2GridManager> puzzleGuiPack) : base(puzzleGuiPack)
    {
    }

    /// <summary>
    /// Always returns null; Puzzle2 chooses its renders in GetFxProcessRender instead.
    /// </summary>
    public override FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess)
    {
      return null;
    }

    public override FxProcessRender GetFxProcessRender(FxProcess fxProcess)
    {
      if (fxProcess is HidePuzzleFxProcess)
      {
        return new PuzzleFxProcessRender<Puzzle2GridManager>(this, fxProcess);
      }
      else if (fxProcess is OpenPuzzleFxProcess)
      {
        var stateFxProcess = fxProcess as OpenPuzzleFxProcess;
        return new OpenPuzzleFxProcessRender(this, stateFxProcess);
      }
      else if (fxProcess is ClosePuzzleFxProcess)
      {
        var stateFxProcess = fxProcess as ClosePuzzleFxProcess;
        return new ClosePuzzleFxProcessRender(this, stateFxProcess);
      }
      else
        return base.GetFxProcessRender(fxProcess);
    }

    public override void Execute(FxProcess fxProcess)
    {
      if (fxProcess is HidePuzzleFxProcess)
      {
        var stateFxProcess = fxProcess as HidePuzzleFxProcess;
        // All listed tiles are hidden before a single hide sound plays for the whole batch.
        foreach (var rightCoord in stateFxProcess.TilePositionList)
        {
          this.GridManager.HidePuzzleTile(rightCoord);
        }
        SoundManager.Instance.Play(SoundType.Puzzle2Hide);
      }
      else
      {
        // Execute handles only hide processes and throws for any other type, open and close
        // included.
        throw new Exception(string.Format("Unknown stateFxProcess {0}", fxProcess.GetType().Name.Envelope()));
      }
    }

    public void OpenTile(Index2<RightCoord> index, bool needSound)
    {
      this.GridManager.OpenPuzzleTile(index);
      if (needSound)
      {
        SoundManager.Instance.Play(SoundType.Puzzle2Open);
      }
    }

    /// <summary>
    /// Unlike OpenTile, the close sound always plays here.
    /// </summary>
    public void CloseTile(Index2<RightCoord> index)
    {
      this.GridManager.ClosePuzzleTile(index);
      SoundManager.Instance.Play(SoundType.Puzzle2Close);
    }
  }
}
