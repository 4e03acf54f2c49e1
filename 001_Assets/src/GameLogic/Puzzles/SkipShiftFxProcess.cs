/*
 * Effect process in the PuzzleSimple group that carries no data; only its type sets it apart.
 */
namespace GameLogic
{
    public class SkipShiftFxProcess: FxProcess
    {
        public SkipShiftFxProcess()
            : base(GroupType.PuzzleSimple)
        {
        }
    }
}
