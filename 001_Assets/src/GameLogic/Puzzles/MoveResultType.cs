/*
 * Outcome of a move: not possible, accepted, or a mistake.
 */
namespace GameLogic
{
    public enum MoveResultType
    {
        Unable,
        Ok,
        Mistake
    }
}
