/*
 * Renderer for a TimeoutFxProcess. It adds up the elapsed time on each update and marks itself for
 * destruction once the process's timeout is reached. Its start and destroy hooks do nothing.
 */
namespace GameLogic
{
    public class TimeoutFxProcessRender : FxProcessRender
    {
        private readonly TimeoutFxProcess TimeoutStateFxProcess;

        private float Time;

        public TimeoutFxProcessRender(TimeoutFxProcess stateFxProcess)
            : base(stateFxProcess)
        {
            TimeoutStateFxProcess = stateFxProcess;
        }

        public override void OnStartProcess()
        {
        }

        public override void OnUpdateProcess(float elapse)
        {
            Time += elapse;
            // The test uses >=, so with a timeout of 1 and updates of 0.5 it fires on the second
            // update. A timeout of zero or less fires on the first.
            if (Time >= TimeoutStateFxProcess.Timeout)
            {
                SetNeedDestroy();
            }
        }

        public override void OnDestroyProcess()
        {
        }
    }
}
