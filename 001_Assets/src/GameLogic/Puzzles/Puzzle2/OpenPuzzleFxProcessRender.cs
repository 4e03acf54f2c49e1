/*
 * One-shot render for an open process: on start it opens the single tile through the Puzzle2 FX
 * controller, passing along whether to play the open sound. It then flags itself for destruction,
 * and its per-frame and destroy hooks are empty.
 */
namespace GameLogic
{
  public class OpenPuzzleFxProcessRender : FxProcessRender
  {
    readonly OpenPuzzleFxProcess OpenPuzzleStateFxProcess;
    readonly Puzzle2FxController FxController;

    public OpenPuzzleFxProcessRender(Puzzle2FxController fxController, OpenPuzzleFxProcess stateFxProcess) : base(stateFxProcess)
    {
      this.FxController = fxController;
      this.OpenPuzzleStateFxProcess = stateFxProcess;
    }

    public override void OnStartProcess()
    {
      this.FxController.OpenTile(this.OpenPuzzleStateFxProcess.TilePosition, this.OpenPuzzleStateFxProcess.NeedSound);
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
