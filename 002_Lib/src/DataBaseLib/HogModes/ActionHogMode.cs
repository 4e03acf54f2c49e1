/*
 * Hog action modes numbered from 1; None is 1, not zero.
 */
namespace DataBaseLib
{
    public enum ActionHogMode
    {
        None = 1,
        RemoveWaste,
        AddWaste,
        AddNecessary,
        Cyclic,
        WithTail,
        BombMatches,
        WarningMatches,
        HolesMatches
    }
}
