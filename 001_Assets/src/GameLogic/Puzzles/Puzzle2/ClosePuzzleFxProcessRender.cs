/*
 * One-shot render for a close process: on start it asks the Puzzle2 FX controller to close each
 * listed tile, playing the close sound for each one. It then flags itself for destruction at once,
 * so its update and destroy hooks do nothing.
 */
namespace GameLogic
{
  public class ClosePuzzleFxProcessRender : FxProcessRender
  {
    readonly Puzzle2FxController FxController;
    readonly ClosePuzzleFxProcess ClosePuzzleStateFxProcess;

    public ClosePuzzleFxProcessRender(Puzzle2FxController fxController, ClosePuzzleFxProcess stateFxProcess) : base(stateFxProcess)
    {
      this.FxController = fxController;
      this.ClosePuzzleStateFxProcess = stateFxProcess;
    }

    public override void OnStartProcess()
    {
      foreach (var tileRightCoord in this.ClosePuzzleStateFxProcess.TilePositionList)
      {
        this.FxController.CloseTile(tileRightCoord);
      }
      this.SetNeedDestroy();
    }

    public override void OnUpdateProcess(float elapse)
    {
    }

    public override void OnDestroyProcess()
    {
    }
  }
}
