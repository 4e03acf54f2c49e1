/*
 * Fx process that carries a description string, in the Fake group, together with its render. On
 * start the render passes that text to the fx controller's ShowInfo and flags itself for
 * destruction, so the info is shown once and the process ends straight away.
 */
namespace GameLogic
{
    public class PuzzleShowInfoFxProcess : FxProcess
    {
        public readonly string Description;

        public PuzzleShowInfoFxProcess(string description) : base(FxProcess.GroupType.Fake)
        {
            Description = description;
        }
    }

    public class PuzzleShowInfoFxProcessRender : FxProcessRender
    {
        readonly IPuzzleFxController PuzzleFxController;
        readonly PuzzleShowInfoFxProcess PuzzleShowInfoFxProcess;

        public PuzzleShowInfoFxProcessRender(IPuzzleFxController puzzleFxController, PuzzleShowInfoFxProcess fxProcess) : base(fxProcess)
        {
            PuzzleFxController = puzzleFxController;
            PuzzleShowInfoFxProcess = fxProcess;
        }

        public override void OnStartProcess()
        {
            // The description is taken from the process the render was built with; the render
            // stores no text of its own.
            PuzzleFxController.ShowInfo(PuzzleShowInfoFxProcess.Description);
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
