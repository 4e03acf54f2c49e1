/*
 * Render for a hide-info process that finishes at once: on start it tells the fx controller to
 * hide the info and flags itself for destruction, so its update and destroy steps have nothing to
 * do.
 */
namespace GameLogic
{
    public class PuzzleHideInfoFxProcessRender : FxProcessRender
    {
        readonly IPuzzleFxController PuzzleFxController;
        readonly PuzzleHideInfoFxProcess PuzzleHideInfoFxProcess;

        public PuzzleHideInfoFxProcessRender(IPuzzleFxController puzzleFxController, PuzzleHideInfoFxProcess fxProcess) : base(fxProcess)
        {
            PuzzleFxController = puzzleFxController;
            PuzzleHideInfoFxProcess = fxProcess;
        }

        public override void OnStartProcess()
        {
            PuzzleFxController.HideInfo();
            // The destroy flag is set in the same call as the hide, so the process ends in its
            // first step.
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
