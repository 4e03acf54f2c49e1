/*
 * Fx process with no data in the Fake group, together with its render. On start the render calls
 * ShowWinPanel on the puzzle fx controller and flags itself for destruction, so the win panel is
 * requested once and the process finishes in that same step.
 */
namespace GameLogic
{
    public class PuzzleShowWinPanelFxProcess : FxProcess
    {
        public PuzzleShowWinPanelFxProcess() : base(FxProcess.GroupType.Fake)
        {
        }
    }

    public class PuzzleShowWinPanelFxProcessRender : FxProcessRender
    {
        readonly IPuzzleFxController PuzzleFxController;
        readonly PuzzleShowWinPanelFxProcess PuzzleShowWinPanelFxProcess;

        public PuzzleShowWinPanelFxProcessRender(IPuzzleFxController puzzleFxController, PuzzleShowWinPanelFxProcess fxProcess) : base(fxProcess)
        {
            PuzzleFxController = puzzleFxController;
            PuzzleShowWinPanelFxProcess = fxProcess;
        }

        public override void OnStartProcess()
        {
            PuzzleFxController.ShowWinPanel();
            SetNeedDestroy();
        }

        public override void OnUpdateProcess(float elapse)
        {
        }

        public override void OnDestroyProcess()
        {
        }
    }
}
