/*
 * Effect process that carries a fixed timeout as well as its base group.
 */
namespace GameLogic
{
    public class TimeoutFxProcess : FxProcess
    {
        public readonly float Timeout;

        public TimeoutFxProcess(float timeout, FxProcess.GroupType group)
            : base(group)
        {
            Timeout = timeout;
        }
    }
}
