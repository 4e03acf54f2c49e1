/*
 * Progress state of a level: locked, unlocked, completed or skipped.
 */
namespace GameLogic
{
    public enum LevelStateType
    {
        Locked,
        Unlocked,
        Completed,
        Skipped
    }
}
