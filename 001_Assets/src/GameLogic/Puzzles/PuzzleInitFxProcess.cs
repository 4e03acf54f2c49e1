/*
 * Fx process with no data in the Fake group, together with its render. On start the render asks
 * the puzzle fx controller to run Init, then flags itself for destruction, so Init runs once when
 * the process starts.
 */
namespace GameLogic
{
    public class PuzzleInitFxProcess : FxProcess
    {
        public PuzzleInitFxProcess() : base(FxProcess.GroupType.Fake)
        {
        }
    }

    public class PuzzleInitFxProcessRender : FxProcessRender
    {
        readonly IPuzzleFxController PuzzleFxController;
        readonly PuzzleInitFxProcess PuzzleInitFxProcess;

        public PuzzleInitFxProcessRender(IPuzzleFxController fxController, PuzzleInitFxProcess fxProcess) : base(fxProcess)
        {
            PuzzleFxController = fxController;
            PuzzleInitFxProcess = fxProcess;
        }

        public override void OnStartProcess()
        {
            PuzzleFxController.Init();
            // Flagging destruction right away means the render never does work in update or
            // destroy.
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
