/*
 * Exposes one query reporting whether the implementer is idle.
 */
namespace GameLogic
{
    public interface IActor
    {
        bool IsIdle();
    }
}
